#ifdef GL_ES
precision mediump float;
#endif

// Full-screen shader for the freeze after a shot: inverts the colours of the frame.
// The texture and colours are premultiplied, so the inverse of a colour is alpha minus it.
uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
    vec4 color = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;
    gl_FragColor = vec4(color.a - color.rgb, color.a);
}
