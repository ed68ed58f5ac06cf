/*
 * Holds a single process-wide screen-lock flag, created lazily the first time Entity is read, and
 * tells OnScreenLockChanged subscribers when the flag changes.
 */
namespace LANTAFEN.Windows
{
    public class ScreenLocker
    {
        private static ScreenLocker entity = null;

        public static ScreenLocker Entity
        {
            get
            {
                if (entity == null)
                {
                    entity = new ScreenLocker();
                }
                return entity;
            }
        }

        ScreenLocker()
        { 
        }

        bool locked;
        public bool Locked
        {
            get { return locked; }
            set
            {
                // The event fires only when the value differs, and it fires before locked is
                // assigned, so a handler that reads Locked still sees the old value.
                if (value != locked)
                    if (this.OnScreenLockChanged != null)
                        this.OnScreenLockChanged(value);

                locked = value;
            }
        }

        public event OnScreenLockChangedEventHandler OnScreenLockChanged;
        public OnScreentLockPromptHandler OnScreentLockPrompt;
    }
}
