/*
 * Pixel filters for bitmaps: three methods clone the input and return a changed copy (two
 * grayscale variants and a colour inversion), and MakeMoreBlue edits the given bitmap in place.
 * Every method locks the bitmap as 24-bit RGB, so pixels are read and written three bytes at a
 * time in blue, green, red order, whatever the stored format. Rows are stepped by Stride to skip
 * each row's padding bytes. The two methods that handle a key colour take it from the first pixel
 * of the first row, before any pixel is changed.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;


namespace LANTAFEN.Windows.Drawing
{
    public unsafe class ImageConverter
    {
    
        /// <summary>
        /// 图转为灰度图
        /// </summary>
        /// <param name="image">源图</param>     
        /// <returns></returns>
        public unsafe static Bitmap ConvertToGray(Image image) //将源图片xiangsu 变为灰色
        {
            if (image == null)
                return null;

            // The caller's image is left as it is; the returned copy belongs to the caller, who
            // must dispose it.
            Bitmap bmp = (Bitmap)image.Clone();
            // 锁定位图数据
            Rectangle srcRect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            // Asking for Format24bppRgb makes GDI+ hand out a 3-byte-per-pixel buffer even when
            // the bitmap is stored in another format; changes are written back on UnlockBits.
            BitmapData bmpData = bmp.LockBits(srcRect,
                 ImageLockMode.ReadWrite,
                 PixelFormat.Format24bppRgb); 
           
            byte* srcPix = (byte*)((IntPtr)bmpData.Scan0).ToPointer();
            // 遍历每一个像素
            for (int y = 0; y < bmpData.Height; y++)
            {
                for (int x = 0; x < bmpData.Width; x++)
                {
                    #region 进行像素转换,常规转换公式,RGB与YUV(或Y821)互换

                    byte r = *(srcPix + 2);
                    byte g = *(srcPix + 1);
                    byte b = *srcPix;

                    // 4897, 9617 and 1868 are the usual luma factors 0.299, 0.587 and 0.114 times
                    // 16384, so the shift by 14 divides that back out. White gives 16382*255 >> 14
                    // = 254, which the next line caps at 200, so no result pixel is lighter than
                    // 200.
                    byte gray = (byte)((4897 * r + 9617 * g + 1868 * b) >> 14);
                    *(srcPix + 2) = *(srcPix + 1) = *srcPix = (gray > 200 ? (byte)200 : gray);

                    #endregion
                    srcPix += 3;
                }
                // Rows are padded to a multiple of four bytes: for width 5 a row holds 15 pixel
                // bytes, Stride is 16, and this skips the 1 padding byte.
                srcPix += bmpData.Stride - bmpData.Width * 3;
            }
            // 转换完成，解锁位图
            bmp.UnlockBits(bmpData);

            return bmp;
        }

        /// <summary>
        /// 将图片转为灰度图像（keyColor除外）
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public unsafe static Bitmap ConvertToGrayWithoutDefaultKeyColor(Image image) //将源图片xiangsu 变为灰色
        {
            if (image == null)
                return null;

            Bitmap bmp = (Bitmap)image.Clone();
            // 锁定位图数据
            Rectangle srcRect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            BitmapData bmpData = bmp.LockBits(srcRect,
                 ImageLockMode.ReadWrite,
                 PixelFormat.Format24bppRgb); 

            byte* srcPix = (byte*)((IntPtr)bmpData.Scan0).ToPointer();

            // The top-left pixel is the key; it and every pixel with exactly the same three bytes
            // keep their colour.
            int r1 = *(srcPix + 2);
            int g1 = *(srcPix + 1);
            int b1 = *srcPix;

            // 遍历每一个像素
            for (int y = 0; y < bmpData.Height; y++)
            {
                for (int x = 0; x < bmpData.Width; x++)
                {
                    if (*(srcPix + 2) != r1 || *(srcPix + 1) != g1 || *srcPix != b1)
                    {
                        #region 进行像素转换,常规转换公式,RGB与YUV(或Y821)互换
                        int r = *(srcPix + 2);
                        int g = *(srcPix + 1);
                        int b = *srcPix;

                        // The weights 38, 75 and 15 add up to 128, so the shift by 7 gives a
                        // weighted average: white stays 255, and unlike ConvertToGray there is no
                        // cap.
                        byte gray = (byte)((38 * r + 75 * g + 15 * b) >> 7 );
                        *(srcPix + 2) = *(srcPix + 1) = *srcPix = gray ;
                        #endregion
                    }
                    srcPix += 3;
                }
                srcPix += bmpData.Stride - bmpData.Width * 3;
            }
            
            // 转换完成，解锁位图
            bmp.UnlockBits(bmpData);

            return bmp;
        }

        /// <summary>
        /// 反色
        /// </summary>
        /// <param name="image"></param>
        /// <param name="replacedKeyColor"></param>
        /// <returns></returns>
        public unsafe static Image InvertImage(Image image, Color replacedKeyColor)
        {
            Bitmap bmp = (Bitmap)image.Clone();
            // 锁定位图数据
            Rectangle srcRect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            BitmapData bmpData = bmp.LockBits(srcRect,
                 ImageLockMode.ReadWrite,
                 PixelFormat.Format24bppRgb);

            byte* srcPix = (byte*)((IntPtr)bmpData.Scan0).ToPointer();

            // Every pixel equal to the top-left pixel becomes replacedKeyColor; all other pixels
            // are inverted relative to that colour.
            int r1 = *(srcPix + 2);
            int g1 = *(srcPix + 1);
            int b1 = *srcPix;

            // 遍历每一个像素
            for (int y = 0; y < bmpData.Height; y++)
            {
                for (int x = 0; x < bmpData.Width; x++)
                {
                    if (*(srcPix + 2) == r1 && *(srcPix + 1) == g1 && *srcPix == b1)
                    {
                        *(srcPix + 2) = replacedKeyColor.R;
                        *(srcPix + 1) = replacedKeyColor.G;
                        *srcPix = replacedKeyColor.B;
                        
                    }
                    else
                    {
                        #region 进行像素转换,常规转换公式,RGB与YUV(或Y821)互换
                        // Each channel becomes 255 + K − v, which lies in 0..510, and values of
                        // 255 or more drop by 255, so the byte cast never overflows. K = 0 and v =
                        // 100 gives 155; K = 50 and v = 30 gives 275, which wraps to 20.
                        int r = 255 + replacedKeyColor.R - *(srcPix + 2);
                        int g = 255 + replacedKeyColor.G - *(srcPix + 1);
                        int b = 255 + replacedKeyColor.B - *srcPix;
                        
                        *srcPix = (byte)(b < 255 ? b : b - 255);
                        *(srcPix + 1) = (byte)(g < 255 ? g : g - 255);
                        *(srcPix + 2) = (byte)(r < 255 ? r : r - 255);
                        #endregion
                    }
                    srcPix += 3;
                }
                srcPix += bmpData.Stride - bmpData.Width * 3;
            }

            // 转换完成，解锁位图
            bmp.UnlockBits(bmpData);
            return bmp;
        }

        /// <summary>
        /// Changes the given bitmap in place, setting the blue byte of every pixel to 255; the
        /// padding bytes at the end of each row are left as they are.
        /// </summary>
        public static void MakeMoreBlue(Bitmap bmp) // 将图片变蓝
        {
            // 得到像素的格式为 字节顺序为 BGR
            PixelFormat pf = PixelFormat.Format24bppRgb;
            // 锁定位图数据
            Rectangle srcRect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            BitmapData bmpData = bmp.LockBits(srcRect,
                ImageLockMode.ReadWrite, pf);
            // 得到扫描线首地址
            IntPtr p = bmpData.Scan0;
            // 得到内存图像内存大小 图像高度 * 扫描间距
            int size = bmpData.Stride * bmp.Height;
            // 新建 一个 字节数组 长度为 内存图像内存大小
            byte[] bgrValues = new byte[size];
            // 拷贝数据别储存到 新建 一个 字节数组中
            Marshal.Copy(p, bgrValues, 0, size);
            // For width 5 (15 pixel bytes per row) and Stride 16, i = 15 maps to row 1, column 0,
            // which is buffer index 16.
            for (int i = 0; i < bmp.Width * 3 * bmp.Height; i += 3)
            {
                // 字节顺序为 BGR 蓝色的 索引为 0
                // 将蓝色置为 0xff 就是 255 默认只有 0 到 255
                // i counts the pixel bytes without padding; each row starts Stride bytes on.
                bgrValues[i / (bmp.Width * 3) * bmpData.Stride + i % (bmp.Width * 3)] = 0xff;
            }
            // 将字节数组中的颜色信息拷贝到内存图像中去
            Marshal.Copy(bgrValues, 0, p, size);
            // 解锁位图
            bmp.UnlockBits(bmpData);
        }
        public ImageConverter()
        {
        }
    }
}
