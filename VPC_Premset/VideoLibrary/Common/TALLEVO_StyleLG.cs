/*
 * Holds one named setting made of a style byte and a color byte, checked against the values of two
 * enum types given to the range constructor. The Default and Current setters share one check. It
 * walks the members of the style enum and then of the color enum, converts each to a byte, and
 * accepts the value when either loop finds a match. Current raises the inherited OnPropertyChanged
 * only when the style or the color changes.
 */
using System;
using System.Windows.Forms;

namespace de.belderio.VideoLibrary.Common
{
    /// <summary>
    /// Wrapper Class for KStylLG using KMemBuffer.VeriableType.LGPatternPerson and ...Colors
    /// </summary>
    [Serializable()]
    public class TALLEVO_StyleLG : DralaToProperty
    {
        System.Type styles;
        System.Type colors;
        KStyleLG defaultValue;
        KStyleLG currentValue;

        /// <summary>
        /// Init with loaded Value
        /// </summary>
        /// <param name="name">Name of property</param>
        /// <param name="currentVal">Value</param>
        /// <param name="loadedValue">Loaded Value True/False</param>
        public TALLEVO_StyleLG(String name, KStyleLG currentVal, bool loadedValue)
        {
            this.Name = name;
            // No validation here. Objects built this way have no enum types, so a later set of
            // Current passes a null type to Enum.GetValues, which throws.
            this.currentValue = currentVal;
            this.loadedValue = loadedValue;
        }
        /// <summary>
        /// Init with default Values
        /// </summary>
        /// <param name="name">Property Name</param>
        /// <param name="styles">Styles</param>
        /// <param name="colors">Colors</param>
        /// <param name="defaultVal">Default Style and Color</param>
        public TALLEVO_StyleLG(String name, System.Type styles, System.Type colors, KStyleLG defaultVal)
        {
            this.Name = name;
            // Both types must be enums, since the setters pass them to Enum.GetValues.
            this.styles = styles;
            this.colors = colors;
            this.Default = defaultVal;
            loadedValue = false;
        }

        /// <summary>
        /// Return the current Styles
        /// </summary>
        public Type Styles
        {
            get { return styles; }
        }
        /// <summary>
        /// Return the current Colors
        /// </summary>
        public Type Colors
        {
            get { return colors; }
        }
        /// <summary>
        /// Return the current default Style and Color value
        /// </summary>
        public KStyleLG Default
        {
            get { return defaultValue; }
            private set
            {
                bool isFound = false;
                // Each member is read as an int and converted to a byte; Convert.ToByte throws
                // OverflowException for members outside 0 to 255.
                foreach (int m in Enum.GetValues(styles))
                {
                    if (value.style == Convert.ToByte(m))
                    {
                        isFound = true;
                        break;
                    }
                }
                foreach (int m in Enum.GetValues(colors))
                {
                    if (value.color == Convert.ToByte(m))
                    {
                        isFound = true;
                        break;
                    }
                }
                // Reached only when neither enum holds a matching byte; the exception shows both
                // values.
                if (!isFound)
                {
                    throw new Exception(@"Wrong DefaultValue: " + value.style + ", " + value.color);
                }
                defaultValue.style = value.style;
                defaultValue.color = value.color;

            }
        }
        /// <summary>
        /// Get the Value. Define max Value first
        /// </summary>
        public virtual KStyleLG Current
        {
            get { return currentValue; }
            set
            {
                bool isFound = false;
                foreach (int m in Enum.GetValues(styles))
                {
                    if (value.style == Convert.ToByte(m))
                    {
                        isFound = true;
                        break;
                    }
                }
                foreach (int m in Enum.GetValues(colors))
                {
                    if (value.color == Convert.ToByte(m))
                    {
                        isFound = true;
                        break;
                    }
                }
                // On failure nothing is stored and no event is raised.
                if (!isFound)
                {
                    throw new Exception(@"Wrong Value: " + value.style + ", " + value.color);
                }
                else
                {
                    // Checked before the overwrite because Equals compares with the stored current
                    // value.
                    bool sameValue = (this.Equals(value));
                    currentValue.style = value.style;
                    currentValue.color = value.color;
                    if (!sameValue)
                    {
                        OnPropertyChanged(this, new TALLEVO_PropertyEventArgs(this.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Compares the argument with the current style and color, not with another instance.
        /// </summary>
        public bool Equals(KStyleLG value)
        {
            if (currentValue.style == value.style
                && currentValue.color == value.color)
            {
                return true;
            }
            return false;
        }
    }
}
