/*
 * Sets the UI culture of the calling thread only and then raises a static, parameterless event
 * that every subscriber shares.
 */
using System.Threading;
using System.Globalization;

namespace de.belderio.Threading
{
    public class CurrentUICultureManager
    {
        public delegate void CurrentUICultureChangedEventHandler();

        private static event CurrentUICultureChangedEventHandler _CurrentUICultureChanged;

        public static event CurrentUICultureChangedEventHandler CurrentUICultureChanged
        {
            add { CurrentUICultureManager._CurrentUICultureChanged += value; }
            remove { CurrentUICultureManager._CurrentUICultureChanged -= value; }
        }

        public static CultureInfo CurrentUICulture
        {
            get { return Thread.CurrentThread.CurrentUICulture; }
            set
            {
                Thread.CurrentThread.CurrentUICulture = value;
                // Handlers run synchronously on the thread that made the assignment, after the new
                // culture is already in place.
                if (_CurrentUICultureChanged != null)
                    CurrentUICultureManager._CurrentUICultureChanged();
            }
        }
    }
}
