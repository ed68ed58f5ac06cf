/*
 * Holds the settings for one key of an on-screen keyboard: its type, character, enabled and cover
 * flags, two rectangles and three images. All members are plain get/set properties over private
 * fields, filled by a chain of constructors where the shorter ones supply defaults. The button
 * takes ownership of its images and releases them through the standard dispose pattern.
 */
using System;
using System.Drawing;

namespace LANTAFEN.Windows.Forms.Keyboard {	
	public class ucKeyButton : IDisposable {
        #region Declaration
        private ucKeyType _type;
        private char _keyChar;
        private bool _enable;
		private Rectangle _sourceRec;
		private Rectangle _destinateRec;
		private bool _isCover;
		private Image _normalImage;
		private Image _activeImage;
		private Image _disableImage;		
        /// <summary>
        /// Set once Dispose(bool) has run, so any later call returns at once and the images are
        /// never disposed twice.
        /// </summary>
        private bool disposed;
        #endregion
		
        #region Properties
        public ucKeyType Type {
			get { return _type; }
			set { _type = value; }
		}
        public char KeyChar {
			get { return _keyChar;}
			set { _keyChar = value;}
		}
		public bool Enable {
			get { return _enable; }
			set { _enable = value; }
		}
		public Rectangle SourceRec {
			get { return _sourceRec; }
			set { _sourceRec = value; }
		}
		public Rectangle DestinateRec {
			get { return _destinateRec; }
			set { _destinateRec = value; }
		}
		public bool IsCover {
			get { return _isCover; }
			set { _isCover = value; }
		}		
		public Image NormalImage {
			get { return _normalImage; }
			set { _normalImage = value; }
		}
		public Image ActiveImage {
			get { return _activeImage; }
			set { _activeImage = value; }
		}
        public Image DisableImage {
			get { return _disableImage; }
			set { _disableImage = value; }
		}       
        #endregion
        
        #region IDisposable implementation
        public void Dispose() {
            Dispose(true);
            // Once the images are released, the finalizer has nothing left to do, so it is
            // skipped.
            GC.SuppressFinalize(this);
        }
        #endregion
        
        #region Constructions
        /// <summary>
        /// Uses sourceRec for both rectangles, so the key starts enabled, not covered and with no
        /// images.
        /// </summary>
        public ucKeyButton(ucKeyType type, char keyChar, Rectangle sourceRec)
			: this(type,true,keyChar,sourceRec,sourceRec,false,null,null,null)
		{}
		/// <summary>
		/// Same defaults as above, but with a separate destination rectangle.
		/// </summary>
		public ucKeyButton(ucKeyType type, char keyChar ,Rectangle sourceRec, Rectangle destinateRec)
			: this(type,true,keyChar,sourceRec,destinateRec,false,null,null,null)
		{}
		/// <summary>
		/// Every image passed here is disposed with this button, so an image shared with other
		/// buttons becomes unusable for them too.
		/// </summary>
		public ucKeyButton(ucKeyType type, bool enable, char keyChar ,Rectangle sourceRec, 
					Rectangle destinateRec, bool isCover, Image normal, Image active, Image disable) {
			Type = type;
			Enable = enable;
            KeyChar = keyChar;
			SourceRec = sourceRec;
			DestinateRec = destinateRec;
			IsCover = isCover;
			NormalImage = normal;
			ActiveImage = active;
			DisableImage = disable;
		}
        #endregion
        
        #region Destructions
        /// <summary>
        /// Passes false, so the finalizer only sets the flag and leaves the images alone.
        /// </summary>
        ~ucKeyButton() {
            Dispose(false);
        }
        
        protected virtual void Dispose(bool disposing) {
            if (disposed) return;
            
            if (disposing) {
                // Each field is set to null after disposal, so its property returns null
                // afterwards.
                if (_normalImage != null) {
					_normalImage.Dispose(); _normalImage = null;
				}
                if (_activeImage != null) {
					_activeImage.Dispose(); _activeImage = null;
				}
                if (_disableImage != null) {
					_disableImage.Dispose(); _disableImage = null;
				}
            }
            
            disposed=true;
        }
        #endregion
    }
}
