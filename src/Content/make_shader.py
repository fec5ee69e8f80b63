#!/usr/bin/env python3
"""Writes FullscreenShader.xnb, a MonoGame OpenGL effect (MGFX 10), from FullscreenShader.glsl.

MonoGame's effect compiler needs Windows or Wine, so this writes the effect format directly:
one pixel shader that samples the texture SpriteBatch draws, one Texture2D parameter, and one
technique with one pass. Run it from anywhere after changing the shader source.
"""
import os
import struct
import zlib

here = os.path.dirname(os.path.abspath(__file__))


def string(text):
    data = text.encode('utf-8')
    size, prefix = len(data), b''
    while size >= 0x80:
        prefix += bytes([size & 0x7f | 0x80])
        size >>= 7
    return prefix + bytes([size]) + data


def effect(glsl):
    shader = struct.pack('<?i', False, len(glsl)) + glsl
    # One 2D sampler at texture and sampler slot 0 with the device's state, fed by parameter 0.
    shader += bytes([1, 0, 0, 0, 0]) + string('ps_s0') + bytes([0])
    shader += bytes([0, 0])  # no constant buffers, no vertex attributes
    parameter = bytes([3, 7]) + string('Texture') + string('') + struct.pack('<i', 0)
    parameter += bytes([0, 0]) + struct.pack('<ii', 0, 0)
    technique = string('Invert') + struct.pack('<ii', 0, 1)
    technique += string('P0') + struct.pack('<iii', 0, -1, 0) + bytes([0, 0, 0])
    body = struct.pack('<i', 0) + struct.pack('<i', 1) + shader
    body += struct.pack('<i', 1) + parameter + struct.pack('<i', 1) + technique
    key = zlib.crc32(body)
    return b'MGFX' + bytes([10, 0]) + struct.pack('<I', key) + body + b'MGFX'


def xnb(block):
    reader = string('Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework')
    payload = bytes([1]) + reader + struct.pack('<i', 0) + bytes([0])
    payload += bytes([1]) + struct.pack('<i', len(block)) + block
    return b'XNBd' + bytes([5, 0]) + struct.pack('<i', 10 + len(payload)) + payload


with open(os.path.join(here, 'FullscreenShader.glsl'), 'rb') as source:
    glsl = source.read()
with open(os.path.join(here, 'FullscreenShader.xnb'), 'wb') as target:
    target.write(xnb(effect(glsl)))
