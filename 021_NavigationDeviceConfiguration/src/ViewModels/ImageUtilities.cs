/*
 * Converts images to and from 16-bit RGB565 pixels, grouped in blocks of four 160-pixel rows.
 * ResizeAndConvertToRGB565 produces a 160 by 80 bitmap, and SegmentedBmpData cuts a bitmap's saved
 * pixel data into lists of 640 pixels. ReconstructBitmap rebuilds a bitmap by concatenating such
 * lists from last to first.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System;

namespace NavigationDeviceConfiguration.ViewModels
{
    public static class ImageUtilities
    {
        /// <summary>
        /// Scales to exactly 160 by 80 without keeping the aspect ratio, then clones into RGB565.
        /// The using block disposes the scaled intermediate, and the caller owns the returned
        /// clone.
        /// </summary>
        public static Bitmap ResizeAndConvertToRGB565(Image originalImage)
        {
            using (Bitmap resizedBitmap = new Bitmap(originalImage, new Size(160, 80)))
            {
                return resizedBitmap.Clone(new Rectangle(0, 0, resizedBitmap.Width, resizedBitmap.Height), PixelFormat.Format16bppRgb565);
            }
        }

        public static Bitmap ReconstructBitmap(List<List<ushort>> segments, int imageWidth, int imageHeight)
        {
            int bytesPerPixel = 2;
            byte[] imageData = new byte[imageWidth * imageHeight * bytesPerPixel];
            ushort[] rawData = new ushort[imageWidth * imageHeight];

            int rawDataIndex = 0;
            // More pixels than width times height throws; fewer leave the remaining pixels zero.
            for (int i = segments.Count - 1; i >= 0; i--)
            {
                foreach (ushort pixel in segments[i])
                {
                    rawData[rawDataIndex++] = pixel;
                }
            }
            // Copies all the bytes in one block, which lines up with the bitmap's rows when a row
            // of 2*width bytes needs no padding, as with width 160 (320 bytes).
            Buffer.BlockCopy(rawData, 0, imageData, 0, imageData.Length);
            Bitmap bitmap = new Bitmap(imageWidth, imageHeight, PixelFormat.Format16bppRgb565);
            BitmapData bmpData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
            Marshal.Copy(imageData, 0, bmpData.Scan0, imageData.Length);
            bitmap.UnlockBits(bmpData);

            return bitmap;
        }

        public static List<List<ushort>> SegmentedBmpData(Bitmap bmp)
        {
            List<List<ushort>> segments = new List<List<ushort>>();

            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Bmp);
                byte[] bmpBytes = ms.ToArray();

                if (bmpBytes.Length < 66) // 14 bytes for file header, 40 bytes for info header, 12 bytes for color masks
                {
                    throw new InvalidOperationException("The BMP file seems to be too small or corrupted.");
                }

                // Exclude header and skip the 14-byte file header, 40-byte DIB header, and 12-byte color mask
                byte[] data = new byte[bmpBytes.Length - 66];
                Array.Copy(bmpBytes, 66, data, 0, data.Length);

                int segmentHeight = 4;
                int segmentWidth = 160;
                int bytesPerPixel = 2; // we assume 16 bits per pixel
                // A segment is 4 × 160 × 2 = 1280 bytes, so a 160 by 80 image's 25600 bytes give
                // 20 segments.
                int segmentSize = segmentHeight * segmentWidth * bytesPerPixel;

                if (data.Length < segmentSize)
                {
                    throw new InvalidOperationException("The image data size does not match the expected segment size.");
                }

                // Counts the pixels of the current row. Each segment holds exactly four rows, so a
                // row never spans two segments.
                int pixelCounter = 1;
                for (int i = 0; i < data.Length; i += segmentSize)
                {
                    List<ushort> segment = new List<ushort>();
                    List<ushort> finalSegment = new List<ushort>();

                    for (int j = 0; j < segmentSize; j += 2)
                    {
                        ushort pixel = BitConverter.ToUInt16(data, i + j);
                        segment.Add(pixel);

                        // Each completed row goes to the front of finalSegment, reversing the
                        // file's row order within the segment. The counter then resets to 0, and
                        // the increment brings it back to 1.
                        if (pixelCounter == 160)
                        {
                            finalSegment.InsertRange(0, segment);
                            segment.Clear();
                            pixelCounter = 0;
                        }
                        pixelCounter++;
                    }
                    // Inserting at the front also reverses the segment order, so the file's last
                    // block comes first.
                    segments.Insert(0, finalSegment);
                }
            }

            return segments;
        }
    }
}
