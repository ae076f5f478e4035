using System;

namespace keygraph.TFIDF
{
    /// <summary>
    /// TF-IDF???@???Ìî?{I?Èü?\
    /// </summary>
    public class Word : IComparable
    {
        /// <summary>
        /// Ú¿f?[?^???Ì¼åE
        /// </summary>
        private string word;
        /// <summary>
        /// Ì¼åÌoüñ?
        /// </summary>
        private int count = 0;
        /// <summary>
        /// Í¿v
        /// </summary>
        private double index = 0.0;

        /// <summary>
        /// ?@?@TF-IDF?@?R???X?g???N?^
        /// </summary>
        public Word()
        {
        }
        /// <summary>
        /// ?@?@TF-IDF?@?R???X?g???N?^
        /// </summary>
        public Word(string str)
        {
            this.word = str;
        }
        /// <summary>
        /// Åü?v???p?eB
        /// </summary>
        public string Text
        {
            set
            {
                this.word = value;
            }
            get
            {
                return word;
            }
        }
        /// <summary>
        /// Úí¼å?oüñ?
        /// </summary>
        public int Count
        {
            get
            {
                return count;
            }
        }
        /// <summary>
        /// ????v?Z
        /// </summary>
        public void CalculateTokkakeisu(int allcount,int coupusAllCount,int coupusCount)
        {
            // Every value is cast to double before dividing so that integer division does not
            // round the shares down to 0.
            index = (double)count / (double)allcount / (((double)coupusCount / (double)coupusAllCount));
        }
        /// <summary>
        /// ?@??Ìeø?¿??
        /// </summary>
        /// <returns>Åü?combobox?É\¦·éå¦??f?[?^</returns>
        public override string ToString()
        {
            return this.word;
        }
        /// <summary>
        /// Í¿v
        /// </summary>
        public double Index
        {
            get
            {
                return index;
            }
        }
        /// <summary>
        /// oºÇÁ
        /// </summary>
        public void AddCount()
        {
            count++;
        }
        /// <summary>
        /// ZbgÉ
        /// </summary>
        public void Reset()
        {
            count = 0;
        }
        /// <summary>
        /// IComparableCu[Xé?b?h?Gü??
        /// íððÈ?IC?e\bhÆ·é?êÉgpÉ
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Word)
            {
                return index.CompareTo(((Word)obj).index);
            }
            return 0;
        }
    }
}
