/*
 * Crops a face from a card image by skin-colour segmentation. ProcessImage runs four stages that
 * pass work along through the static outputImage field. noramalizeImage keeps only skin-coloured
 * pixels, and ApplyErosion binarises and erodes that mask. findBlob removes small regions, and
 * draImg picks the tallest remaining region, pads it and has cropImage cut that area from the
 * untouched inputImage. Each stage catches and logs its own exceptions, so after a failure
 * outputImage keeps the previous stage's value and the next stage still runs. All state is static,
 * so calls must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using AForge.Imaging;
using AForge.Imaging.Filters;

namespace IPFaceNEdgeDetn
{
    public static class faceDetectn
    {
        #region Function to Declare global variable
        /// <summary>
        /// Current result of the pipeline; each stage reads and replaces it, and ProcessImage
        /// returns whatever it holds at the end.
        /// </summary>
        public static Bitmap outputImage = null;
        /// <summary>
        /// Kept so the final crop comes from the unprocessed input rather than from the
        /// black-and-white mask.
        /// </summary>
        public static Bitmap inputImage = null;
        static int imageWidth, imageHeight;
        static List<byte> pixels8;
        static List<byte> pix8;
        static int imgWidth, imgHeight;
        #endregion

        #region Function to process Face Detection Image
        public static Bitmap ProcessImage(Bitmap inputBitmap)
        {
            try
            {
                // Must be set before the stages run, since cropImage reads it last.
                inputImage = inputBitmap;
                // Order matters: each stage reads outputImage as the previous one left it.
                noramalizeImage(inputBitmap);
                ApplyErosion(4);
                findBlob(outputImage);
                draImg(outputImage);

                return outputImage;
            }
            catch (Exception ex)
            {
                Log.SaveErrorFile("Error in Main Function for Face Detection", ex);
                return null;
            }
        }
        #endregion

        #region Function to normalize image
        private static void noramalizeImage(Bitmap bitmapImage)
        {
            try
            {
                Log.SaveLogFile("Normalizating Image started in Face Detection.......");
                int alpha, red, green, blue, sum;
                Color pxl, lpxl;
                List<int> listR = new List<int>();
                List<int> listG = new List<int>();
                List<int> listB = new List<int>();

                // A Bitmap built from width and height alone is 32bpp ARGB, so the output is
                // written with 4-byte pixels.
                Bitmap outputBitmap1 = new Bitmap(bitmapImage.Width, bitmapImage.Height);
                BitmapData outputData1 = LockImage(outputBitmap1);
                BitmapData inputData1 = LockImage(bitmapImage);

                int PixelSize1 = GetPixelSize(outputData1);
                // The input is read with 3 or 4 bytes per pixel depending on its format;
                // GetPixelSize gives 0 for other formats.
                int PixelSize2 = GetPixelSize(inputData1);

                for (int x = 0; x < outputBitmap1.Width; x++)
                {
                    for (int y = 0; y < outputBitmap1.Height; y++)
                    {
                        //fetch RGB value from the image
                        pxl = GetPixel(inputData1, x, y, PixelSize2);

                        //get each pixel from incoming image
                        alpha = pxl.A;
                        red = pxl.R;
                        green = pxl.G;
                        blue = pxl.B;

                        //get sum of rgb
                        sum = red + green + blue;

                        //check if the sum is 0
                        if (sum != 0)
                        {
                            //Normalize red, green and blue pixels
                            red = (red * 255 / sum);
                            // Integer division truncates. Example: R=200, G=100, B=50 (sum 350)
                            // gives red 145, green 72 and blue 36, values that depend on the
                            // colour's proportions, not its brightness.
                            green = (green * 255 / sum);
                            blue = (blue * 255 / sum);
                        }
                        else
                        {
                            // A pure black pixel gets zero here, which lies outside both skin
                            // ranges below, so it stays black.
                            red = green = blue = 0;
                        }

                        //set RGB value on the image
                        lpxl = Color.FromArgb(pxl.R, pxl.G, pxl.B);

                        //skin segmentation
                        if (((red >= 51) && (red <= 117.3)) &&
                            ((green <= ((1.8) * red) - 102)) ||
                            ((red > 117.3) && (red <= 204) && (green <= ((-red) + 255))))
                        {
                            // The test groups as (51 ≤ r ≤ 117.3 and g ≤ 1.8r − 102) or (117.3 < r
                            // ≤ 204 and g ≤ 255 − r) on the normalised values. With the example
                            // above, r=145 and g=72 ≤ 110, so the pixel keeps its original colour,
                            // made opaque.
                            SetPixel(outputData1, x, y, lpxl, PixelSize1);
                        }
                        else
                        {
                            SetPixel(outputData1, x, y, Color.Black, PixelSize1);
                        }
                    }
                }

                // Both bitmaps are unlocked before outputImage is replaced; the input's pixels are
                // only read.
                UnlockImage(outputBitmap1, outputData1);
                UnlockImage(bitmapImage, inputData1);
                outputImage = outputBitmap1;
                Log.SaveLogFile("Normalizating Image ended in Face Detection.......");
            }
            catch (Exception ex)
            {
                Log.SaveErrorFile("Error in Image Normalization in Face Detection", ex);
            }
        }
        #endregion

        #region Function to Unlock Image
        private static void UnlockImage(Bitmap Image, BitmapData ImageData)
        {
            Log.SaveLogFile("UnlockImage function ended in Face Detection.......");
            Image.UnlockBits(ImageData);
            Log.SaveLogFile("UnlockImage function ended in Face Detection.......");
        }
        #endregion

        #region Function to Lock Image
        private static BitmapData LockImage(Bitmap Image)
        {
            Log.SaveLogFile("lockImage function ended in Face Detection.......");
            // Locks the whole bitmap in its own pixel format, so callers take the byte size from
            // GetPixelSize and release the lock with UnlockImage.
            return Image.LockBits(new Rectangle(0, 0, Image.Width, Image.Height), ImageLockMode.ReadWrite, Image.PixelFormat);
        }
        #endregion

        #region Function to Get Pixel size of the image
        /// <summary>
        /// Maps the locked format to bytes per pixel: 3 for 24-bit RGB, 4 for the three 32-bit
        /// formats, 0 for anything else.
        /// </summary>
        private static int GetPixelSize(BitmapData Data)
        {
            if (Data.PixelFormat == PixelFormat.Format24bppRgb)
                return 3;

            if (Data.PixelFormat == PixelFormat.Format32bppArgb || Data.PixelFormat == PixelFormat.Format32bppPArgb || Data.PixelFormat == PixelFormat.Format32bppRgb)
                return 4;

            return 0;
        }
        #endregion

        #region Function to set value to the image
        private unsafe static void SetPixel(BitmapData Data, int x, int y, Color PixelColor, int PixelSizeInBytes)
        {
            try
            {
                byte* start = (byte*)Data.Scan0;
                // Stride is the byte length of one row, padding included, so the address is the
                // row start plus x times the pixel size. Example: stride 3000, 4-byte pixels,
                // x=10, y=2 gives offset 6040.
                start += (y * Data.Stride) + (x * PixelSizeInBytes);

                // GDI+ lays pixels out as blue, green, red and then alpha, hence the reversed byte
                // order; the 3-byte branch has no alpha to write.
                if (PixelSizeInBytes == 3)
                {
                    *(start + 2) = PixelColor.R;
                    *(start + 1) = PixelColor.G;
                    *(start) = PixelColor.B;
                }
                else
                {
                    *(start + 3) = PixelColor.A;
                    *(start + 2) = PixelColor.R;
                    *(start + 1) = PixelColor.G;
                    *(start) = PixelColor.B;
                }
            }
            catch (Exception ex)
            {
                Log.SaveErrorFile("Error in setting value to Image in Face Detection", ex);
            }
        }
        #endregion

        #region Function to Get value from the image
        private unsafe static Color GetPixel(BitmapData Data, int x, int y, int PixelSizeInBytes)
        {
            try
            {
                byte* start = (byte*)Data.Scan0;
                start += (y * Data.Stride) + (x * PixelSizeInBytes);

                // The 3-byte branch yields an opaque colour; otherwise the fourth byte becomes
                // alpha.
                if (PixelSizeInBytes == 3)
                    return Color.FromArgb(*(start + 2), *(start + 1), *start);
                else
                    return Color.FromArgb(*(start + 3), *(start + 2), *(start + 1), *start);
            }
            catch (Exception ex)
            {
                Log.SaveErrorFile("Error in getting value from Images in Face Detection", ex);
                // A caught error gives black, which the skin test treats as non-skin.
                return Color.Black;
            }
        }
        #endregion

        #region Function to apply erosion method
        private static void ApplyErosion(double peakValue)
        {
            try
            {
                Log.SaveLogFile("ApplyErosion function started in Face Detection.......");
                Bitmap bitmapImage = outputImage.Clone() as Bitmap;

                Log.SaveLogFile("Image coverstion to grayscale started in Face Detection.......");
                FiltersSequence seq = new FiltersSequence();
                seq.Add(Grayscale.CommonAlgorithms.BT709);
                seq.Add(new OtsuThreshold());
                bitmapImage.Dispose();
                // Grayscale and Otsu thresholding turn the skin-coloured image into a black and
                // white mask before erosion.
                bitmapImage = seq.Apply(outputImage);
                Log.SaveLogFile("Image coverstion to grayscale ended in Face Detection.......");

                //create filter
                ConvolutionMatrix m = new ConvolutionMatrix(3);
                // The cells set below form a plus shape: the centre and its four direct neighbours
                // are 1, the corners 0. Convolution3x3 only reads cells whose weight is positive.
                m.SetAll(1);
                m.Matrix[0, 0] = 0;
                m.Matrix[1, 0] = 1;
                m.Matrix[2, 0] = 0;
                m.Matrix[0, 1] = 1;
                m.Matrix[1, 1] = 1;
                m.Matrix[2, 1] = 1;
                m.Matrix[0, 2] = 0;
                m.Matrix[1, 2] = 1;
                m.Matrix[2, 2] = 0;
                m.Factor = peakValue * 4;

                // Convolution3x3 replaces outputImage with the eroded result, after which the
                // thresholded copy is disposed.
                Convolution3x3(bitmapImage, m);
                bitmapImage.Dispose();
            }
            catch (Exception ex)
            {
                Log.SaveErrorFile("Error in applying Image Erosion method in Face Detection", ex);
            }
        }
        #endregion

        #region Function to convolve image
        private static void Convolution3x3(Bitmap b, ConvolutionMatrix m)
        {
            try
            {
                Log.SaveLogFile("Image Convolution started in Face Detection.......");
                // Converting to 32bpp ARGB makes GetPixel read 4-byte pixels whatever format the
                // thresholded image had.
                Bitmap inputImage3 = b.Clone(new Rectangle(0, 0, b.Width, b.Height), PixelFormat.Format32bppArgb);

                Bitmap outputBitmap3 = new Bitmap(b.Width, b.Height);
                BitmapData outputData3 = LockImage(outputBitmap3);
                BitmapData inputData3 = LockImage(inputImage3);

                int PixelSize1 = GetPixelSize(outputData3);
                int PixelSize2 = GetPixelSize(inputData3);

                Color[,] pixels = new Color[3, 3];

                // The window spans x to x+2 and y to y+2, so the loops stop two short of each
                // edge, and the output's outermost rows and columns are never written.
                for (int x = 0; x < outputBitmap3.Width - 2; x++)
                {
                    for (int y = 0; y < outputBitmap3.Height - 2; y++)
                    {
                        //fetch convoluted image
                        if (m.Matrix[0, 1] > 0) pixels[0, 1] = GetPixel(inputData3, x + 0, y + 1, PixelSize2);
                        if (m.Matrix[1, 0] > 0) pixels[1, 0] = GetPixel(inputData3, x + 1, y + 0, PixelSize2);
                        if (m.Matrix[1, 1] > 0) pixels[1, 1] = GetPixel(inputData3, x + 1, y + 1, PixelSize2);
                        if (m.Matrix[1, 2] > 0) pixels[1, 2] = GetPixel(inputData3, x + 1, y + 2, PixelSize2);
                        if (m.Matrix[2, 1] > 0) pixels[2, 1] = GetPixel(inputData3, x + 2, y + 1, PixelSize2);

                        //set convolute image values
                        
                        int alpha = pixels[1, 1].A;
                        // The minimum red value over the plus-shaped window is a grayscale
                        // erosion: one black neighbour turns the centre black. Example: window
                        // values 255, 255, 0, 255, 255 give 0.
                        var red = Math.Min(pixels[0, 1].R, pixels[1, 0].R);
                        red = Math.Min(red, pixels[1, 1].R);
                        red = Math.Min(red, pixels[1, 2].R);
                        red = Math.Min(red, pixels[2, 1].R);

                        // The result goes to the window's centre, one pixel in from x and y.
                        SetPixel(outputData3, x + 1, y + 1, Color.FromArgb(alpha, red, red, red), PixelSize1);
                    }
                }

                UnlockImage(outputBitmap3, outputData3);
                UnlockImage(inputImage3, inputData3);
                inputImage3.Dispose();
                // The old outputImage is disposed only once the new one is complete; the bitmap b
                // is left for ApplyErosion to dispose.
                outputImage.Dispose();
                outputImage = outputBitmap3;
                Log.SaveLogFile("Image Convolution ended in Face Detection.......");
            }
            catch (Exception ex)
            {
                Log.SaveErrorFile("Error in applying Convolution3x3 method in Face Detection", ex);
            }
        }
        #endregion

        #region Function to find connected component
        private static void findBlob(Bitmap b)
        {
            try
            {
                Log.SaveLogFile("function to find connected componets started in Face Detection.......");
                BlobsFiltering bfilter = new BlobsFiltering();
                // With coupled filtering, a region is removed only when its width is below 80 and
                // its height is also below 200. Example: a region 50 wide and 250 tall is kept.
                bfilter.CoupledSizeFiltering = true;
                bfilter.MinWidth = 80;
                bfilter.MinHeight = 200;
                // Filters the bitmap passed in, which is outputImage itself, so the assignment
                // below keeps the same reference.
                bfilter.ApplyInPlace(b);
                outputImage = b;
                Log.SaveLogFile("function to find connected componets ended in Face Detection.......");
            }
            catch (Exception ex)
            {
                Log.SaveErrorFile("Error in finding Blobs in Image in Face Detection", ex);
            }
        }
        #endregion

        #region Function to cut the face from the card
        private static void draImg(Bitmap image)
        {
            try
            {
                Log.SaveLogFile("function to find face cropping value started in Face Detection .......");
                BlobCounter blobCounter = new BlobCounter();
                // Labels the connected regions left in the filtered mask so that the tallest can
                // be chosen below.
                blobCounter.ProcessImage(image);
                Blob[] blobs = blobCounter.GetObjectsInformation();
                double heigtlest = 0;
                Rectangle Homd = new Rectangle();
                Rectangle iamg2;

                int x = 0, y = 0, width = 0, heigt = 0;
                BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, image.PixelFormat);

                foreach (Blob blob in blobs)
                {
                    iamg2 = blob.Rectangle;
                    // Strict comparison keeps the first of several equally tall blobs; with no
                    // blobs, Homd stays an empty rectangle at 0,0.
                    if (iamg2.Height > heigtlest)
                    {
                        heigtlest = iamg2.Height;
                        Homd = blob.Rectangle;
                    }
                }

                x = Homd.Left;
                y = Homd.Top;
                width = Homd.Width;
                heigt = Homd.Height;
                image.UnlockBits(data);

                // Expands the box 50 pixels left and 130 up; a start that falls below zero snaps
                // to 10, not 0. Example: Left 30 becomes −20, then 10.
                x = x - 50;
                if (x < 0) x = 10;

                y = y - 130;
                if (y < 0) y = 10;

                // Width grows by 95 and height by 170, then each is clamped to leave a 10-pixel
                // margin at the right or bottom. Example: image width 1000, x=900, width 150
                // becomes 245, and 1145 > 1000, so width becomes 90.
                width = width + 95;
                if ((x + width) > image.Width) width = (image.Width - x - 10);

                heigt = heigt + 170;
                if ((y + heigt) > image.Height) heigt = (image.Height - y - 10);

                // Coordinates come from the mask but apply to inputImage, so both must have the
                // same size; a rectangle that does not fit makes cropImage set outputImage to
                // null.
                cropImage(x, y, width, heigt);
                Log.SaveLogFile("function to find face cropping value ended in Face Detection.......");
            }
            catch (Exception ex)
            {
                Log.SaveErrorFile("Error in finding face cropping values in Face Detection", ex);
            }

        }
        #endregion

        #region Function to crop image faces
        private static void cropImage(int leftp, int rightp, int wid, int heigt)
        {
            try
            {
                Log.SaveLogFile("cropping image face started in Face Detection .......");
                // Works on a copy of inputImage, disposed once Clone has made the cropped bitmap;
                // rightp serves as the top edge.
                Bitmap image = new Bitmap(inputImage);
                Bitmap outbit = image.Clone(new Rectangle(leftp, rightp, wid, heigt), image.PixelFormat);
                image.Dispose();
                outputImage = outbit;
                Log.SaveLogFile("cropping image face ended in Face Detection.......");
            }
            catch (Exception ex)
            {
                Log.SaveErrorFile("Error in finding Cropping face Image in Face Detection", ex);
                // A failed crop makes ProcessImage return null.
                outputImage = null;
            }
        }
        #endregion
    }
}
