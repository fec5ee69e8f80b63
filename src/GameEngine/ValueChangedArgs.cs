/*
 * Carries the state a CheckBox has just switched to, read-only through Value, for OnValueChanged
 * handlers.
 */
using System;

namespace Engine.GameEngine
{
    class ValueChangedArgs : EventArgs
    {
        CheckBoxState value;

        public CheckBoxState Value
        {
            get
            {
                return value;
            }
        }

        public ValueChangedArgs(CheckBoxState value)
        {
            this.value = value;
        }
    }
}
