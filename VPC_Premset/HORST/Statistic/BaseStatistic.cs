/*
 * Computes summary figures over a uint array in one of two modes. In occurences mode each index is
 * a data value and its entry is how often that value occurs; in the other mode the entries are the
 * data series itself. Each whole-array property is computed on its first read and cached in a
 * nullable field. Histogram hands out the live array and no cache is ever reset, so changing
 * entries after a first read leaves stale results. Count1 and Mean1 work on a sub-range and
 * recompute on every call.
 */
using System;
using System.Collections.Generic;
using de.belderio.IMedia.Statistic;

namespace de.belderio.HORST.Statistic
{
    //BaseStatistic implementiert das Statistikformat für ein Bild.
    //Die Statistik kann ein Histogramm wie bei der Helligkeitswertes
    //oder auch jede beliebige Abfolge von Zahlendarstellen
    class BaseStatistic : IStatistic, de.belderio.VideoLibrary.Helpers.IStatistic
    {
        #region private fields
        StatisticMode mode;
        uint[] histogram;

        /// <summary>
        /// Null means not yet computed; each property fills its own field on first read.
        /// </summary>
        long? count = null;
        double? mean = null;
        double? s = null;
        int? min = null;
        int? max = null;
        uint? maxOccurence = null;
        uint? maxOccurence2 = null;
        #endregion

        #region ctors

        /// <summary>
        /// Konstruktor, der die Histogramm-Groesse und den Typ des Histogramms entgegennimmt
        /// Histogram ist fuer jeden maeglichen Datenwert ein Feld in dem die je entsprechend
        /// ermittelte Anzahl steht.
        /// </summary>
        public BaseStatistic(int size, StatisticMode mode)
        {
            // All entries start at zero and are filled through the Histogram array by the caller.
            histogram = new uint[size];
            this.mode = mode;
        }

        /// <summary>
        /// Konstruktor fuer die StatisticEngine (VideoLibrary.Helpers) mit deren StatisticMode
        /// </summary>
        public BaseStatistic(int size, de.belderio.VideoLibrary.Helpers.StatisticMode mode)
            : this(size, (StatisticMode)mode)
        {
        }
        #endregion

        #region interface implementation

        public uint[] Histogram
        {
            get { return histogram; }
        }
        public long Count
        {
            get
            {
                if (!count.HasValue) // Initialisierung
                {
                    count = 0;
                    // In occurences mode the count is the sum of all frequencies, e.g. {2,0,3}
                    // gives 5.
                    if (mode == StatisticMode.occurences)
                    {
                        for (int i = 0; i < histogram.Length; i++)
                            count += histogram[i];
                    }
                    else
                    {
                        // In series mode the count is the number of entries, e.g. size 256 gives
                        // 256.
                        count = histogram.Length; //equals Histogram.Length
                    }
                }
                return count.GetValueOrDefault();
            }
        }

        public double Mean
        {
            get
            {
                if (!mean.HasValue && Count > 0) // Initialisierung
                {
                    long mSum = 0; //die Summe der Helligkeitswerte Histogram[x]*x
                    for (int i = 0; i < histogram.Length; i++)
                    {
                        if (mode == StatisticMode.occurences)
                            mSum += histogram[i] * i;
                        else
                            mSum += histogram[i];
                    }
                    // For {2,0,3} in occurences mode, mSum is 0·2 + 1·0 + 2·3 = 6, so the mean is
                    // 6/5 = 1.2. When Count is 0, mean stays null and 0 is returned.
                    mean = ((double)mSum / (double)Count);
                }
                return mean.GetValueOrDefault();
            }
        }


        /// <summary>
        /// Bestimmung der Anzahl für einen Bereich
        /// </summary>
        /// <param name="lowerRegion"></param>
        /// <param name="upperRegion">exclusiv</param>
        public long Count1(int lowerRegion, int upperRegion)
        {
            long regionCount = 0;
            if (mode == StatisticMode.occurences)
            {
                // Indices must lie within the array (lowerRegion ≥ 0, upperRegion ≤ length), or
                // the loop throws.
                for (int i = lowerRegion; i < upperRegion; i++)
                    regionCount += histogram[i];
            }
            else
            {
                // In series mode the array is not read, so a reversed range gives a negative
                // count.
                regionCount = upperRegion - lowerRegion; //equals size of the region
            }
            return regionCount;
        }

        public double Mean1(int lowerRegion, int upperRegion)
        {
            long regionCount = Count1(lowerRegion, upperRegion);
            // An empty or reversed range returns 0 instead of dividing by zero.
            if (regionCount <= 0)
                return 0;
            long mSum = 0; //die Summe der Helligkeitswerte Histogram[x]*x
            for (int i = lowerRegion; i < upperRegion; i++)
            {
                if (mode == StatisticMode.occurences)
                    mSum += histogram[i] * i;
                else
                    mSum += histogram[i];
            }
            return ((double)mSum / (double)regionCount);
        }

        public double StdDeviation
        {
            get
            {
                // With one value or none, s stays null and 0 is returned.
                if (!s.HasValue && Count > 1) // Initialisierung
                {
                    long mSum = 0; //die Summe der Helligkeitswerte Histogram[x]*x
                    long wpSum = 0; //die Summe der Quadrate der Helligkeitswerte Histogram[x]*x*x oder eben Histogram[x]*(Histogram[x)

                    for (int i = 0; i < histogram.Length; i++)
                    {
                        if (mode == StatisticMode.occurences)
                        {
                            mSum += histogram[i] * i;
                            wpSum += histogram[i] * i * i;
                        }
                        else
                        {
                            mSum += histogram[i];
                            wpSum += histogram[i] * histogram[i];
                        }
                    }
                    // Sample variance (n·Σx² − (Σx)²)/(n(n−1)). For the series {1,3}: n=2, Σx=4,
                    // Σx²=10, giving (20−16)/2 = 2 and a deviation of about 1.414.
                    s = ((double)Count * (double)wpSum - (double)mSum * (double)mSum);
                    s /= (double)Count * (double)(Count - 1);
                    s = Math.Sqrt((double)s.Value);
                }
                return s.GetValueOrDefault();
            }
        }
        public int Min
        {
            get
            {
                if (!min.HasValue) // Initialisierung
                {
                    if (mode == StatisticMode.occurences)
                    {
                        int i;
                        for (i = 0; i < histogram.Length; i++)
                            if (histogram[i] != 0) break;
                        // The minimum is the lowest index with a nonzero frequency, e.g. {0,0,5}
                        // gives 2. If every entry is zero, i ends at histogram.Length.
                        min = i;
                    }
                    else
                    {
                        // In series mode this is the smallest entry; an empty array leaves 65536.
                        min = 65536;
                        for (int i = 0; i < histogram.Length; i++)
                            if (histogram[i] < min)
                                min = (int)histogram[i];
                    }
                }
                return min.GetValueOrDefault();
            }
        }
        public int Max
        {
            get
            {
                if (!max.HasValue) // Initialisierung
                {
                    if (mode == StatisticMode.occurences)
                    {
                        int i;
                        for (i = histogram.Length - 1; i >= 0; i--)
                            if (histogram[i] != 0) break;
                        // The maximum is the highest nonzero index. If every entry is zero, the
                        // loop ends at −1.
                        max = i;
                    }
                    else
                    {
                        // In series mode this is the largest entry, with 0 for an empty array.
                        max = 0;
                        for (int i = 0; i < histogram.Length; i++)
                            if (histogram[i] > max)
                                max = (int)histogram[i];
                    }
                }
                return max.GetValueOrDefault();
            }
        }
        public uint MaxOccurence
        {
            get
            {
                if (!maxOccurence.HasValue) // Initialisierung
                {
                    // The largest entry of the whole array, e.g. the highest frequency in
                    // occurences mode; an empty array gives 0.
                    maxOccurence = 0;
                    for (int i = 0; i < histogram.Length; i++)
                    {
                        maxOccurence = Math.Max(histogram[i], maxOccurence.Value);
                    }
                }
                return maxOccurence.GetValueOrDefault();
            }
        }
        public uint MaxOccurence2
        {
            get
            {
                if (!maxOccurence2.HasValue) // Initialisierung
                {
                    maxOccurence2 = 0;
                    // Same as MaxOccurence but skips the first and last entries. For example,
                    // {9,1,4,7} gives 4, and arrays of two entries or fewer give 0.
                    for (int i = 1; i < histogram.Length - 1; i++)
                    {
                        maxOccurence2 = Math.Max(histogram[i], maxOccurence2.Value);
                    }
                }
                return maxOccurence2.GetValueOrDefault();
            }
        }
        #endregion
    }
}
