/*
 * Converts textures into color grids, runs per-pixel collision tests between transformed sprites,
 * and converts between angles and direction vectors. TextureTo2DArray builds the [x, y] grids that
 * the other methods read. MakeHollowCollisionMask reduces one grid to a list of edge points, which
 * ObjectsCollide tests against a second grid, while TexturesCollide tests every pixel of the first
 * grid. Both tests map points from the first sprite into the second through the first matrix times
 * the inverse of the second, and return the first hit transformed by the first matrix, or (-1, -1)
 * for none.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GameEngine
{
    static class Helper
    {
        public static Color[,] TextureTo2DArray(Texture2D texture, Rectangle sourceRectangle)
        {
            // The whole texture is read even when only a sub-rectangle is wanted, because the
            // index below needs the full texture's row layout.
            Color[] colors1D = new Color[texture.Width * texture.Height];
            texture.GetData(colors1D);

            Color[,] colors2D = new Color[sourceRectangle.Width, sourceRectangle.Height];

            for (int x = 0; x < sourceRectangle.Width; x++)
            {
                for (int y = 0; y < sourceRectangle.Height; y++)
                {
                    // GetData fills the array row by row, so the index is column plus row times
                    // width. For example, with width 64, source X 8 and Y 4, the point x 2, y 1
                    // reads 2 + 8 + (1 + 4) * 64 = 330.
                    colors2D[x, y] = colors1D[x + sourceRectangle.X + (y + sourceRectangle.Y) * texture.Width];
                }
            }

            return colors2D;
        }

        /// <summary>
        /// Only even x and y are sampled, which keeps about a quarter of the candidates. A visible
        /// pixel is kept if it lies within surfaceDepth of the grid border, or if some pixel at a
        /// distance below surfaceDepth has alpha at or under alphaThreshold. Solid interior pixels
        /// are skipped, which leaves a hollow outline.
        /// </summary>
        public static List<Vector2> MakeHollowCollisionMask(Color[,] texture, float surfaceDepth, byte alphaThreshold)
        {
            List<Vector2> collisionMask = new List<Vector2>();
            int width = texture.GetLength(0);
            int height = texture.GetLength(1);
            for (int x = 0; x < width; x+=2)
            {
                for (int y = 0; y < height; y+=2)
                {
                    if (texture[x, y].A > alphaThreshold)//if pixel is visible
                    {
                        //don't run a loop, pixel is on edge
                        if (x < surfaceDepth || y < surfaceDepth || x >= width - surfaceDepth || y >= height - surfaceDepth)
                            collisionMask.Add(new Vector2(x, y));
                        else
                        {
                            // The border test above keeps this window inside the array. Because
                            // the upper bounds are exclusive, a depth of 3 at x = 10 scans columns
                            // 7 to 12.
                            int xmin = x - (int)surfaceDepth;
                            int xmax = x + (int)surfaceDepth;
                            int ymin = y - (int)surfaceDepth;
                            int ymax = y + (int)surfaceDepth;

                            bool pixelAdded = false;
                            //search surrounding pixels for any that are transparent
                            for (int x2 = xmin; x2 < xmax; x2++)
                            {
                                for (int y2 = ymin; y2 < ymax; y2++)
                                {
                                    //get distance between surrounding pixel
                                    float distBetween = (float)Math.Sqrt((x - x2) * (x - x2) + (y - y2) * (y - y2));
                                    //if distance is less than surface depth
                                    //and pixel is transparent, screen space pixel is on edge of collision mask
                                    if (distBetween < surfaceDepth && texture[x2, y2].A <= alphaThreshold)
                                    {
                                        collisionMask.Add(new Vector2(x, y));
                                        pixelAdded = true;
                                        // Stop at the first transparent neighbour so each pixel is
                                        // added at most once. The check below then leaves the
                                        // outer loop as well.
                                        break;
                                    }
                                }
                                if (pixelAdded) break;
                            }
                        }
                    }
                }
            }
            return collisionMask;
        }

        /// <summary>
        /// mat1 positions the mask points and mat2 positions tex2. Multiplying mat1 by the inverse
        /// of mat2 takes a mask point straight into tex2's pixel coordinates. Here a pixel whose
        /// alpha equals alphaThreshold counts as solid.
        /// </summary>
        public static Vector2 ObjectsCollide(List<Vector2> collisionMask, Matrix mat1, Color[,] tex2, Matrix mat2, byte alphaThreshold)
        {

            Matrix Mat1to2 = mat1 * Matrix.Invert(mat2);

            int width2 = tex2.GetLength(0);
            int height2 = tex2.GetLength(1);

            //For each single pixel in the collision array
            for (int i = 0; i < collisionMask.Count; i++)
            {

                Vector2 pos1 = collisionMask[i];

                Vector2 pos2 = Vector2.Transform(pos1, Mat1to2);

                // The cast truncates toward zero, so -0.5 becomes 0 and passes the bounds check
                // below.
                int x2 = (int)pos2.X;
                int y2 = (int)pos2.Y;

                if ((x2 >= 0) && (x2 < width2))
                {
                    if ((y2 >= 0) && (y2 < height2))
                    {
                        if (tex2[x2, y2].A >= alphaThreshold)
                        {
                            Vector2 screenPos = Vector2.Transform(pos1, mat1);
                            return screenPos;
                        }
                    }
                }
            }
            // (-1, -1) marks that no mask point landed on a solid pixel of tex2.
            return new Vector2(-1, -1);
        }

        /// <summary>
        /// Tests every pixel of image1, without a mask, so the cost grows with width1 times
        /// height1. Each image has its own threshold, and a pixel counts as solid only when its
        /// alpha is strictly above that threshold.
        /// </summary>
        public static Vector2 TexturesCollide(Color[,] image1, Matrix matrix1, Color[,] image2,
     Matrix matrix2,byte alphaThreshold1, byte alphaThreshold2)
        {
            Matrix Mat1to2 = matrix1 * Matrix.Invert(matrix2);

            int width1 = image1.GetLength(0);
            int height1 = image1.GetLength(1);
            int width2 = image2.GetLength(0);
            int height2 = image2.GetLength(1);

            for (int x1 = 0; x1 < width1; x1++)
            {
                for (int y1 = 0; y1 < height1; y1++)
                {
                    Vector2 pos1 = new Vector2(x1, y1);
                    Vector2 pos2 = Vector2.Transform(pos1, Mat1to2);

                    int x2 = (int)pos2.X;
                    int y2 = (int)pos2.Y;

                    if ((x2 >= 0) && (x2 < width2))
                    {
                        if ((y2 >= 0) && (y2 < height2))
                        {
                            if (image1[x1, y1].A > alphaThreshold1 && image2[x2, y2].A > alphaThreshold2)
                            {
                                // The hit is reported in the space of matrix1, using the image1
                                // pixel that overlapped.
                                Vector2 screenPos = Vector2.Transform(pos1, matrix1);
                                return screenPos;
                            }
                        }
                    }
                }
            }
            return new Vector2(-1,-1);
        }

        public static float VectorToAngleRad(Vector2 input)
        {
            // Atan2 returns radians between -π and π, measured from +X toward +Y, so (0, 1) gives
            // π/2.
            return (float)Math.Atan2(input.Y, input.X);
        }


        public static float AngleBetween2VectorsInRad(Vector2 v1, Vector2 v2)
        {
            float dot = Vector2.Dot(v1, v2);

            // Dividing the dot product by both lengths gives the cosine, so the result is an
            // unsigned angle from 0 to π. A zero-length vector makes this 0/0, which gives NaN.
            return (float)(Math.Acos(dot / (v1.Length() * v2.Length())));
        }

        public static float AngleBetween2VectorsInDeg(Vector2 v1, Vector2 v2)
        {
            return MathHelper.ToDegrees(AngleBetween2VectorsInRad(v1, v2));
        }

        public static float VectorToAngleRad(float x, float y)
        {
            return (float)Math.Atan2(y, x);
        }

        public static float VectorToAngleDeg(float x, float y)
        {
            return MathHelper.ToDegrees((float)Math.Atan2(y, x));
        }

        public static float VectorToAngleDeg(Vector2 input)
        {
            return MathHelper.ToDegrees((float)Math.Atan2(input.Y, input.X));
        }

        public static Vector2 AngleRadToVector(double angle)
        {
            // Returns a unit vector: an angle of 0 gives (1, 0) and π/2 gives about (0, 1).
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        public static Vector2 AngleDegToVector(double angle)
        {
            // ToRadians takes a float, so the double angle is narrowed first.
            double radian = MathHelper.ToRadians((float)angle);

            return new Vector2((float)Math.Cos(radian), (float)Math.Sin(radian));
        }
    }
}
