/*
 * Extracts a card-shaped quadrilateral from a photo and warps it to a fixed-size rectangle.
 * ProcessImage delegates to Applydetectedge. That method binarises the image with BT709 grayscale
 * and Otsu thresholding, then finds blobs between 200 and 9120 pixels on each side. It takes
 * quadrilateral corners from the blobs' edge points and applies a perspective transform to the
 * original colour image, then resizes the result to 996 by 625. Failures are logged and come back
 * as null. cardImg is a static field shared by all calls, so calls must not overlap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using AForge;
using AForge.Imaging;
using AForge.Imaging.Filters;
using AForge.Math.Geometry;
using System.Collections.Generic;

namespace IPFaceNEdgeDetn
{
    public static class OuterEdgeDetn
    {
        private static Bitmap original, newBitmap, cardImg, bitmapImage;

        #region Function to Process Image
        public static Bitmap ProcessImage(Bitmap inputBitmap)
        {
            try
            {
                Bitmap newInputBitmap = Applydetectedge(inputBitmap);
                return newInputBitmap;
            }
            catch (Exception ex)
            {
                Log.SaveErrorFile("Error in Outer Edge Detection Main function", ex);
                return null;
            }
        }
        #endregion

        #region Function to Apply Edge Detection
        private static Bitmap Applydetectedge(Bitmap original)
        {
            try
            {
                Log.SaveLogFile("Edge Detection started .......");
                // Reset so that a result from an earlier call is not returned when this call finds
                // no blob.
                cardImg = null;
                Bitmap bitmapImage = original.Clone() as Bitmap;

                Log.SaveLogFile("Image coverstion to grayscale started in Edge Detection.......");
                FiltersSequence seq = new FiltersSequence();
                seq.Add(Grayscale.CommonAlgorithms.BT709);
                seq.Add(new OtsuThreshold());
                bitmapImage.Dispose();
                // The filter sequence builds a new binary image from original; the caller's bitmap
                // is not modified.
                bitmapImage = seq.Apply(original);
                Log.SaveLogFile("Image coverstion to grayscale ended Edge Detection.......");

                // With FilterBlobs on, blobs smaller than 200 pixels in either dimension are
                // dropped, so small marks and noise yield no corners.
                BlobCounter blobCounter = new BlobCounter
                {
                    FilterBlobs = true,
                    MinHeight = 200,
                    MinWidth = 200,
                    MaxHeight = 9120,
                    MaxWidth = 9120
                };
                blobCounter.ProcessImage(bitmapImage);
                Log.SaveLogFile("Edge finding in Images started Edge Detection.......");
                List<IntPoint> corners = new List<IntPoint>();

                Blob[] blobs = blobCounter.GetObjectsInformation();
                // Each pass overwrites corners, so only the last blob reported decides the
                // quadrilateral used for the transform.
                foreach (Blob blob in blobs)
                {
                    List<IntPoint> edgePoints = blobCounter.GetBlobsEdgePoints(blob);
                    corners = PointsCloud.FindQuadrilateralCorners(edgePoints);
                }

                Log.SaveLogFile("Edge finding in Images ended Edge Detection.......");


                Log.SaveLogFile("QuadrilateralTransformation started Edge Detection.......");
                // Built once from that last blob's corners, with a 1500 by 2000 output, and reused
                // for every blob in the next loop.
                QuadrilateralTransformation filter = new QuadrilateralTransformation(corners, 1500, 2000);
                ResizeBilinear filtersize = new ResizeBilinear(996, 625);

                blobs = blobCounter.GetObjectsInformation();
                foreach (Blob blob in blobs)
                {
                    List<IntPoint> edgePoints = blobCounter.GetBlobsEdgePoints(blob);
                    corners = PointsCloud.FindQuadrilateralCorners(edgePoints);
                    // Warps the full original colour image, not the binary one; as in the first
                    // loop, only the last blob's result survives.
                    cardImg = filter.Apply(original);

                    // The turn uses this blob's corners. Fewer than four corners, or corners 0 and
                    // 3 less than 650 pixels apart horizontally, leaves the image unturned;
                    // otherwise it rotates 270 degrees. Example: X values 100 and 900 differ by
                    // 800, so it rotates.
                    if (corners.Count < 4 || (corners[3].X - corners[0].X) < 650)
                        cardImg.RotateFlip(RotateFlipType.RotateNoneFlipNone);
                    else
                        cardImg.RotateFlip(RotateFlipType.Rotate270FlipNone);

                    // Resizing after rotation makes the result 996 by 625 whichever way it was
                    // turned.
                    cardImg = filtersize.Apply(cardImg);
                }

                Log.SaveLogFile("QuadrilateralTransformation ended Edge Detection.......");
                Log.SaveLogFile("Edge Detection ended Edge Detection.......");
                // Null when no blob passes the size filter, because the loop never runs and
                // cardImg keeps its reset value.
                return cardImg;
            }
            catch (Exception ex)
            {
                Log.SaveErrorFile("Error in Applying Face Detction Method", ex);
                return null;
            }
        }
        #endregion
    }

}
