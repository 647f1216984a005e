/*
 * Keeps a set of ScreenBase forms keyed by Id and shows one at a time, docked to fill a shared
 * container control. Each screen is registered with a list of activator objects: its own Id plus
 * whatever the caller passes. ActivateScreen and ResetScreen accept any of those objects, map it
 * back to its screen through FindScreen, and announce the result through events that every
 * registered screen handles. A screen must be registered before it can be found, and
 * ContainerControl must be set before ActivateScreen does anything. Disposing announces a change
 * to no screen and then closes all screens.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ExtensionMethods = PRIVIVAN.DNL2.Core.ExtensionMethods;

namespace RenveVo
{
    /// <summary>
    ///     Management for non-modal screens that will be displayed inside a common container.
    /// </summary>
    public class ScreenManager : IDisposable, IEnumerable<ScreenBase>
    {
        /// <summary>
        /// newScreen is null when the manager is being disposed. prevScreen is null on the first
        /// activation, or when screenOnClose matches no registered screen.
        /// </summary>
        public delegate void ScreenChangedDelegate(ScreenBase newScreen, ScreenBase prevScreen);

        public delegate void ScreenResetDelegate(ScreenBase screenToReset);

        #region Fields

        /// <summary>
        ///     The control that will contain the screens.
        /// </summary>
        private Control _containerControl;

        /// <summary>
        ///     The current active screen.
        /// </summary>
        private ScreenBase _activeScreen;

        /// <summary>
        ///     Screens managed by this instance.
        /// </summary>
        private IDictionary<int, ScreenBase> _screens;

        /// <summary>
        ///     Controls which are assigned to activate their respective screens (if assigned).
        /// </summary>
        private IDictionary<int, List<Object>> _activators;

        /// <summary>
        /// Guards Dispose so that the screens are closed only once, even if Dispose is called
        /// repeatedly.
        /// </summary>
        private bool disposed;
        #endregion

        #region Events

        public event ScreenChangedDelegate ScreenChanged;

        public event ScreenResetDelegate ScreenReset;
        #endregion

        #region Properties

        public ScreenBase ActiveScreen
        {
            get { return _activeScreen; }
        }

        public Control ContainerControl
        {
            get { return _containerControl; }
            set { _containerControl = value; }
        }
        #endregion

        public ScreenManager()
        {
            _screens = new Dictionary<int, ScreenBase>();
            _activators = new Dictionary<int, List<object>>();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void RegisterScreen(ScreenBase screen, params Object[] activators)
        {
            // Throws ArgumentException if a screen with this Id is already registered, before any
            // activator list is stored.
            _screens.Add(screen.Id, screen);

            List<Object> screenActivators = new List<object>();
            // The screen's own Id is always an activator, so ActivateScreen(screen.Id) works
            // without passing a control; for example, Id 3 registered with a button gives the list
            // [3, button].
            screenActivators.Add(screen.Id);

            foreach (Object obj in activators)
            {
                screenActivators.Add(obj);
            }

            _activators.Add(screen.Id, screenActivators);

            // Attaching comes last, so the screen subscribes to this manager's events only after
            // both dictionaries hold it.
            screen.ScreenManager = this;
        }

        public void ResetScreen(Object activator)
        {
            if (activator != null)
            {
                ScreenBase screen = FindScreen(activator);

                if (screen != null)
                {
                    Program.Log.Debug("Reset screen issued for: " + screen.Name + " via: " + activator.ToString());

                    // Raised to all registered screens, and each one decides from the argument
                    // whether it is the target.
                    if (ScreenReset != null)
                    {
                        ScreenReset(screen);
                    }
                }
                else
                {
                    Program.Log.Debug("Cannot reset screen because the activator is unknown: " + activator.ToString());
                }
            }
            else
            {
                Program.Log.Debug("Cannot reset screen because the activator is null");
            }
        }

        public void ActivateScreen(Object activator, Object screenOnClose = null)
        {
            ScreenBase screen = FindScreen(activator);
            if (screen != null)
            {
                // Activating the current screen again does nothing, so ScreenChanged is not raised
                // a second time.
                if (screen == _activeScreen)
                {
                    return;
                }

                // Without a container the call does nothing at all, not even changing
                // ActiveScreen.
                if (_containerControl != null)
                {
                    try
                    {
                        // A screen is added to the container on its first activation and is
                        // afterwards only shown or hidden.
                        if (!_containerControl.Controls.Contains(screen))
                        {
                            _containerControl.Controls.Add(screen);
                        }

                        // The new screen is docked and shown before the old one is hidden, and
                        // painting is suspended around the layout changes.
                        UI.SuspendDrawing(screen);
                        screen.Location = new System.Drawing.Point(0, 0);
                        screen.Dock = DockStyle.Fill;
                        screen.Show();
                        UI.ResumeDrawing(screen);

                        if (_activeScreen != null)
                        {
                            _activeScreen.Hide();
                        }

                        // screenOnClose lets the caller report a different screen as the previous
                        // one; if it matches no activator, prevScreen is null.
                        ScreenBase prevScreen = screenOnClose == null ? _activeScreen : FindScreen(screenOnClose);

                        _activeScreen = screen;

                        // Drawing stays suspended while the screens handle ScreenChanged, and the
                        // finally block resumes it even when a handler throws.
                        UI.SuspendDrawing(_activeScreen);
                        try
                        {
                            if (ScreenChanged != null)
                            {
                                ScreenChanged(_activeScreen, prevScreen);
                            }
                        }
                        finally
                        {
                            UI.ResumeDrawing(_activeScreen);
                        }
                    }
                    catch (Exception e)
                    {
                        // If the error came before the assignment to _activeScreen, ActiveScreen
                        // is unchanged; if it came after, ActiveScreen already points to the new
                        // screen.
                        Program.Log.ErrorException("Error activating screen.", e);
                    }
                }
            }
        }

        public void ApplyBackgroundBrush(LinearGradientBrush brush)
        {
            foreach (KeyValuePair<int, ScreenBase> item in _screens)
            {
                // Each screen gets its own clone because a screen disposes its brush on its next
                // invalidation, while the caller keeps ownership of brush. Only screens registered
                // at the time of the call are affected. Each clone is painted as given until that
                // invalidation stretches it to the screen's size.
                item.Value.BackgroundBrush = brush.Clone() as LinearGradientBrush;
            }
        }

        public IEnumerator<ScreenBase> GetEnumerator()
        {
            foreach (KeyValuePair<int, ScreenBase> item in _screens)
            {
                yield return item.Value;
            }
        }

        /// <summary>
        /// Destructor to assure dispose is called.
        /// </summary>
        ~ScreenManager()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Only the managed path touches the screens; when called from the finalizer, this
                // method does nothing but set the flag.
                if (disposing)
                {
                    if (_activeScreen != null)
                    {
                        _activeScreen.Hide();
                    }

                    if (ScreenChanged != null)
                    {
                        // Screens receive a null newScreen, so none of them treats itself as
                        // becoming active.
                        ScreenChanged(null, _activeScreen);
                    }

                    foreach (KeyValuePair<int, ScreenBase> item in _screens)
                    {
                        // Closes every registered screen, not only the active one.
                        item.Value.Close();
                    }
                }

                disposed = true;

            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private ScreenBase FindScreen(Object activator)
        {
            // -1 works as a not-found marker because Ids start at 0.
            int screenId = -1;

            foreach (KeyValuePair<int, List<Object>> screenActivators in _activators)
            {
                foreach (Object control in screenActivators.Value)
                {
                    // object.Equals compares boxed numbers by value, so an int activator matches a
                    // stored Id. The first match wins, in dictionary enumeration order.
                    if (Equals(control, activator))
                    {
                        screenId = screenActivators.Key;
                        break;
                    }
                }

                if (screenId != -1)
                {
                    break;
                }
            }

            if (screenId == -1)
            {
                return null;
            }

            // Every key in _activators was added together with the same key in _screens, so this
            // lookup finds the screen.
            return _screens[screenId];
        }
    }
}
