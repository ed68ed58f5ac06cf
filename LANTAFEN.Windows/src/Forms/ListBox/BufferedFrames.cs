using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

#region تعريف مجاميع المقياسات و الابعاد
using Graph = System.Drawing.Graphics;
using Image = System.Drawing.Image;
#endregion


namespace LANTAFEN.Windows.Forms.ListBox
{
    /// <summary>
    /// الاطارات المنعزلة التي يتم التعامل معها ضمن القائمة المخيطية. 
    /// تساعد في الاستجابة السريعة لأوامر الانتقال داخل القائمة.
    /// </summary>
    internal class BufferedFrames : System.IDisposable 
    {
        #region خواص و متغيرات
        // يستدعي لرسم اي فريم ضمن القائمه
        protected ucListBox.DrawItemHandler DrawItem;
        // هوك استدعاء بيانات
        protected ucListBox.GetDataHandler GetData;
        // اللائحة التي سيتم عمل الاطارات لها
        private ucListBox _ListBox;
        // هيكل المفاتيح و الاطارات المستعملة
        private Dictionary<int, Frame> _Frames;


        // اللائحة التي سيتم عمل الاطارات لها
        public ucListBox ListBox 
        {
          get => _ListBox;
           private set => _ListBox = value;
        }
        
        // السعة القصوى للاطارات
        internal int FramesCapacity { get; set; }

        // طلب الاطارات
        protected Dictionary<int, Frame> Frames 
        {
          get => _Frames;
          private set => _Frames = value;
        }

        // عدد عناصر الاطار
        public int FrameCount => ListBox.ItemCountInFrame;
        #endregion
       
        #region بداية و انهاء
        // بداية
        public BufferedFrames(ucListBox listBox, ucListBox.GetDataHandler getData, 
                                 ucListBox.DrawItemHandler drawItem, int framesCapacity) 
        {
            this.ListBox = listBox;
            // دوال مسؤلة عن معلومات التعامل مع المعرضات و تنظيفها
            GetData = getData;
            DrawItem = drawItem;
            FramesCapacity = framesCapacity;
            Frames = new Dictionary<int, Frame>(framesCapacity);

        }

        // ازالة الاطارات المتوفرة و معلوماتها
        public void Clear() 
        {
            foreach (Frame frame in _Frames.Values) 
                if(frame!=null)
                  frame.Dispose();
            _Frames.Clear();
        }
        #endregion

        #region طرق
        // ناتج رقم فهرسة الاطار العائم لعنصر
        protected int GetFrameOffsetTotalIndex(int index) 
        { 
            // ناتج قسمة يزودك بثابت عدد العناصر توحد ضمن الاطار عند ضربه بنفسه
            return (index / FrameCount) * FrameCount;
        }

        // انشاء اطار جديد
        protected Frame CreateFrame(int frameOffsetIdx) 
        {
            // جلب بيانات الاطار بعد توفير معلومات تزودك بالترتيب الهرمي ضمن القائمة و عدد عناصر الاطار
            List<object> frameData = GetData != null ? GetData(frameOffsetIdx, FrameCount) : null;            
            // Null or empty data yields no frame, so Draw returns false for that position.
            if (frameData != null && frameData.Count > 0)
                // انشاء اطار جديد
                return new Frame(ListBox, frameOffsetIdx, frameData, DrawItem);
            return null;
		}

        // اضافة اطار الى قائمة الاطارات
        protected void AddFrameInQueue(Frame newFrame) 
        {
			// CreateFrame returns null when there is no data; nothing is stored or evicted then.
			if (newFrame == null)
				return;
            if (Frames.Count >= FramesCapacity) 
            {
                // The new key is never already cached (GetFrame checks first), so at least one
                // distance is positive and an existing key is picked.
                int key = 0;
                int dist = 0;
                foreach (int k in Frames.Keys)
                {
                    // Distance is measured between frame start indices, so the cached frame
                    // farthest from the new one is dropped; strict comparison keeps the first of
                    // equal distances.
                    int distTmp = System.Math.Abs(newFrame.OffsetTotalItemIndex - k);
                    if(distTmp>dist)
                    {
                        dist = distTmp;
                        key = k;
                    }
                }
                // The evicted frame is removed before disposal so the cache never holds a disposed
                // frame.
                Frame lessFrame = Frames[key];
                Frames.Remove(key);
                if (lessFrame != null)
                    lessFrame.Dispose();
            }
            // اضافة الفريم الجديد
            Frames[newFrame.OffsetTotalItemIndex] = newFrame;        
        }
        /// <summary>
        /// جلب الاطار العائم الخاص بفهرسة العنصر و تحميل البيانات الخاصة بمجموعة العناصر الدائرية
        /// </summary>
        /// <param name="index">فهرسة في القائمة</param>
        protected Frame GetFrame(int index, bool isCreate) 
        {
            // Rounds the item index down to its frame's first item, e.g. FrameCount 10 and index
            // 37 give key 30.
            int key = GetFrameOffsetTotalIndex(index); 
            if (Frames.ContainsKey(key)) 
                // جلب الاطار من الهيكل
                return Frames[key];
            Frame newFrame = null;
            if(isCreate)
            {
                // لائحة الاطارات
                newFrame = CreateFrame(key);
                // اضافة اطار الى الهيكل اذا كان فارغ
                AddFrameInQueue(newFrame);
            }
            return newFrame;
		}

        /// <summary>
        /// جلب الاطار العائم الخاص بنقطة بدء الرسم
        /// </summary>
        /// <param name="totalPos">فهرسة في القائمة</param>
        public Frame GetFrame(int totalPos, out int totalIndex) 
        {
            // totalIndex receives the item index under the pixel position; no frame is created
            // here.
            totalIndex = totalPos / ListBox.ItemHeight;
            return GetFrame(totalIndex, false);			
		}

        /// <summary>
        /// توليد طبقة رسم جديدة اعتمادا على القديمة و رسمها مباشرة على المرسم
        /// </summary>
        /// <param name="graphics">المرسم المستهدف</param>
        /// <param name="newScrollPos">المسافة المنتقلة</param>
        public virtual bool Scroll(Graph graphics, int curScrollPos, int newScrollPos) 
        {
             // Scrolling may build and cache missing frames; OnDraw passes false and only draws
             // frames that are already cached.
             return Draw(graphics, 0, curScrollPos, newScrollPos, true);
        }

        /// <summary>
        /// تحديث الاطار
        /// </summary>
        public void Update(int curScrollPos) 
        {

            int key = curScrollPos / ListBox.ItemHeight;
            Frame frame = GetFrame(key, false);
            // Removing the cached frame makes the next creating draw reload and re-render it.
            if (frame != null)
                Frames.Remove(frame.OffsetTotalItemIndex);
		}

        /// <summary>
        /// رسم الاطار
        /// </summary>
        /// <param name="newScrollPos">المسافة المنتقلة</param>
        public virtual bool OnDraw(Graph graphics, int y, int curScrollPos, int newScrollPos) 
        {
             return Draw(graphics, y, curScrollPos, newScrollPos, false);
		}

        /// <summary>
        /// رسم طبقة جديدة في حال التوسع او التمرير
        /// </summary>
        /// <param name="graphics">المرسم المستهدف</param>
        /// <param name="y">موقع الاصدار الجديد من اطاره</param>
        /// <param name="newScrollPos">المسافة المنتقلة</param>
        private bool Draw(Graph graphics, int y, int curScrollPos, int newScrollPos, bool isCreate) 
        {
            // Converts a pixel scroll position to an item index, e.g. ItemHeight 20 and position
            // 730 give item 36, which GetFrame maps to the frame starting at item 30 when
            // FrameCount is 10.
            int key = newScrollPos / ListBox.ItemHeight;
            // جلب الاطار العائم الخاص بفهرسة العنصر
            Frame frame = GetFrame(key, isCreate);
            if (frame == null)
                return false;

            // حساب المسافة المنتقلة من بدايته
            int stDist = newScrollPos - frame.StartTotalPos;
            // حساب المسافة من المسافة المتبقية
            int enDist = frame.EndTotalPos - newScrollPos;
            // رسم الجزء المناسب من الاطار الحالي على قرص الرسم
            graphics.DrawImage(frame.Buffer, 0, y, new System.Drawing.Rectangle(0, stDist, ListBox.FrameSize.Width, enDist), GraphicsUnit.Pixel);
            // The following frame is drawn only if more content exists after this frame and the
            // rest of this frame is shorter than the control, so no gap shows at the bottom.
            if (frame.EndTotalPos < ListBox.FramesEndPos && enDist < ListBox.Height) 
            {
                // جلب الاطار العائم الخاص بفهرسة العنصر
                Frame frame2 = GetFrame(frame.OffsetTotalItemIndex + FrameCount, isCreate);
                if (frame2 != null)
                    graphics.DrawImage(frame2.Buffer, 0, y + enDist);
            }
            return true;
		}
        #endregion
        #region خامل
        #region اتلاف الموارد
        ~BufferedFrames()  
        {
            // On the finalizer path managed frames are not touched, since they may already be
            // finalized.
            Dispose(false); //The base class finalizer is called automatically.
        }

        // uC Object has been disposed
        private bool disposed = false;
        //Implement IDisposable.
        public void Dispose() 
        {
            Dispose(true); //true: safe to free managed resources
            // Frames were released above, so finalization is no longer needed.
            System.GC.SuppressFinalize(this);
        }
        //disposing==true
        protected virtual void Dispose(bool disposing)
        {
            // Make sure that no code is executed twice.
            if (disposed)
                return;
            //true: run-time call, false : otherwise
            if (disposing) 
            {
                // Dispose managed resources.
                foreach (Frame frame in _Frames.Values)
					if (frame != null)
						frame.Dispose();
                _Frames.Clear();
                // Dropping the references lets the control and handlers be collected once this
                // object is disposed.
                ListBox = null;
                GetData = null;
                DrawItem = null;
            }
            disposed = true;
        }
        #endregion
        #endregion
    }
}
