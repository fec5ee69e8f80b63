/*
 * Keeps a 2D position, origin, rotation and scale, each with its own matrix that is rebuilt
 * whenever its setter runs. It combines them into one transform only when TransformationMatrix is
 * read after a change. The setters only mark the cached product as stale, so a series of changes
 * costs one multiplication.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Engine.GameEngine
{
    abstract class TransformableObject
    {
        /// <summary>
        /// Writing this field directly from a derived class leaves translationMatrix and the cached
        /// transform unchanged; only the setters update them.
        /// </summary>
        protected Vector2 position;
        private Vector2 origin;
        private float rotation;

        private float scale = 1;
        
        private Matrix translationMatrix = Matrix.Identity;
        private Matrix originMatrix = Matrix.Identity;
        private Matrix scaleMatrix = Matrix.Identity;
        private Matrix rotationMatrix = Matrix.Identity;

        private Matrix transformationMatrix = Matrix.Identity;
        private bool isRecalculationRequired;

        public Vector2 Position
        {
            get { return position; }
            set
            {
                position = value;
                translationMatrix = Matrix.CreateTranslation(value.X, value.Y, 0);
                isRecalculationRequired = true;
            }
        }
        public float PositionX
        {
            get { return position.X; }
            set
            {
                position.X = value;
                translationMatrix = Matrix.CreateTranslation(position.X, position.Y, 0);
                isRecalculationRequired = true;
            }
        }
        public float PositionY
        {
            get { return position.Y; }
            set
            {
                position.Y = value;
                translationMatrix = Matrix.CreateTranslation(position.X, position.Y, 0);
                isRecalculationRequired = true;
            }
        }
        public Vector2 Origin
        {
            get { return origin; }
            set
            {
                origin = value;
                // Negated so the origin point moves to (0, 0) before rotation and scale; e.g. an
                // Origin of (16, 16) maps texture point (16, 16) onto Position.
                originMatrix = Matrix.CreateTranslation(-value.X, -value.Y, 0);
                isRecalculationRequired = true;
            }
        }
        public float Scale
        {
            get { return scale; }
            set
            {
                scale = value;
                scaleMatrix = Matrix.CreateScale(value);
                isRecalculationRequired = true;
            }
        }
        public Vector2 ScaleXY
        {
            // Only X is stored in scale, so this getter returns (X, X) while scaleMatrix keeps the
            // Y that was set.
            get { return new Vector2(scale, scale); }
            set
            {
                scale = value.X;
                scaleMatrix = Matrix.CreateScale(new Vector3(value.X, value.Y, 1));
                isRecalculationRequired = true;
            }
        }
        public float Rotation
        {
            get { return rotation; }
            set
            {
                rotation = value;
                rotationMatrix = Matrix.CreateRotationZ(value);
                isRecalculationRequired = true;
            }
        }

        public Matrix TranslationMatrix
        {
            get { return translationMatrix; }
        }
        public Matrix OriginMatrix
        {
            get { return originMatrix; }
        }
        public Matrix ScaleMatrix
        {
            get { return scaleMatrix; }
        }
        public Matrix RotationMatrix
        {
            get { return rotationMatrix; }
        }
        public Matrix TransformationMatrix
        {
            get
            {
                // Reading this property is the only thing that clears the stale flag.
                if (isRecalculationRequired == true)
                {
                    calculateTransformationMatrix();
                }
                return transformationMatrix;
            }
        }

        private void calculateTransformationMatrix()
        {
            // XNA uses row vectors, so the leftmost matrix applies first: a point is shifted by
            // -Origin, then rotated, then scaled, then moved to Position.
            transformationMatrix = originMatrix * rotationMatrix * scaleMatrix * translationMatrix;
            isRecalculationRequired = false;
        }
    }
}
