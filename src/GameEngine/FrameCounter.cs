/*
 * Estimates frames per second: each Update ages every stored frame by timeDelta, drops those older
 * than 1.0, and adds the current frame at age 0, so the list count is the number of frames within
 * the window.
 */
using System;
using System.Collections.Generic;

namespace GameEngine
{
    static class FrameCounter
    {
        private static List<float> frameList = new List<float>();

        public static int Update(float timeDelta)
        {
            int index = 0;
            while (index < frameList.Count)
            {
                if ((frameList[index] += timeDelta) > 1.0f)
                {
                    frameList.RemoveAt(index);
                }
                else
                {
                    index++;
                }
            }

            frameList.Add(0.0f);

            return frameList.Count;
        }

        public static int GetFPS()
        {
            return frameList.Count;
        }
    }
}
