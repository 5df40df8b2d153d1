/*
 * Wraps an integer finger code in an object and offers ten shared instances, one per finger of
 * each hand, built from private integer constants. Capture methods copy the wrapped Index into the
 * template they fill.
 */
using System;

namespace RalreLia.AE.Biometrics
{
    public class FingerIndexType
    {
        /// <summary>
        /// Set only by the constructor, and the class has no setter, so an instance keeps its code
        /// for life.
        /// </summary>
        private int index;
        public FingerIndexType(int index)
        {
            this.index = index;
        }

        public int Index
        {
            get { return index; }
        }

        //fingers constants

        private static int RIGHT_THUMB = 5;
        private static int RIGHT_INDEX = 9;
        private static int RIGHT_MIDDLE = 13;
        private static int RIGHT_RING = 17;
        private static int RIGHT_LITTLE = 21;

        private static int LEFT_THUMB = 6;
        private static int LEFT_INDEX = 10;
        private static int LEFT_MIDDLE = 14;
        private static int LEFT_RING = 18;
        private static int LEFT_LITTLE = 22;

        /// <summary>
        /// Static initializers run in textual order, so the private integers above are already
        /// assigned when these instances are built. Moving the integers below this line would give
        /// every instance an index of 0.
        /// </summary>
        public static FingerIndexType RIGHT_THUMB_TYPE = new FingerIndexType(RIGHT_THUMB);
        public static FingerIndexType RIGHT_INDEX_TYPE = new FingerIndexType(RIGHT_INDEX);
        public static FingerIndexType RIGHT_MIDDLE_TYPE = new FingerIndexType(RIGHT_MIDDLE);
        public static FingerIndexType RIGHT_RING_TYPE = new FingerIndexType(RIGHT_RING);
        public static FingerIndexType RIGHT_LITTLE_TYPE = new FingerIndexType(RIGHT_LITTLE);

        public static FingerIndexType LEFT_THUMB_TYPE = new FingerIndexType(LEFT_THUMB);
        public static FingerIndexType LEFT_INDEX_TYPE = new FingerIndexType(LEFT_INDEX);
        public static FingerIndexType LEFT_MIDDLE_TYPE = new FingerIndexType(LEFT_MIDDLE);
        public static FingerIndexType LEFT_RING_TYPE = new FingerIndexType(LEFT_RING);
        public static FingerIndexType LEFT_LITTLE_TYPE = new FingerIndexType(LEFT_LITTLE);

    }
}
