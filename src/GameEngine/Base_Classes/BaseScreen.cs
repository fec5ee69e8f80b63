/*
 * Keeps a list of UI controls for one screen and passes each Update and Draw call to every
 * control, in the order the controls were added. Derived screens fill the list in their
 * constructors.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Engine.GameEngine;

namespace Engine.GameEngine.Base_Classes
{
    abstract class BaseScreen
    {
        protected List<IUIDrawUpdate> controls;
        /// <summary>
        /// While true, the next Update sets the shared currentButtonTag to 0 before any control
        /// sees it, then clears itself. It starts true, so a new screen begins with tag 0 selected,
        /// and setting ResetButtons re-arms it.
        /// </summary>
        bool resetButtons = true;

        public BaseScreen()
        {
            controls = new List<IUIDrawUpdate>();
        }

        public virtual void Update(InputControl inputControl)
        {
            if (resetButtons)
            {
                resetButtons = false;
                inputControl.currentButtonTag = 0;
            }
            foreach (IUIDrawUpdate b in controls)
            {
                b.Update(inputControl);
            }
        }
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            foreach (IUIDrawUpdate b in controls)
            {
                b.Draw(spriteBatch);
            }
        }

        public bool ResetButtons
        {
            set
            {
                this.resetButtons = value;
            }
        }

    }
}
