using System;

namespace keygraph.TFIDF
{
    /// <summary>
    /// A word with its count and TF-IDF style index.
    /// </summary>
    public class Word : IComparable
    {
        /// <summary>
        /// The word
        /// </summary>
        private string word;
        /// <summary>
        /// How often the word occurs
        /// </summary>
        private int count = 0;
        /// <summary>
        /// The index from CalculateTokkakeisu
        /// </summary>
        private double index = 0.0;

        /// <summary>
        /// Constructor
        /// </summary>
        public Word()
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public Word(string str)
        {
            this.word = str;
        }
        /// <summary>
        /// The word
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
        /// How often the word occurs
        /// </summary>
        public int Count
        {
            get
            {
                return count;
            }
        }
        /// <summary>
        /// Computes the index: the word's share of allcount over its share of the corpus
        /// </summary>
        public void CalculateTokkakeisu(int allcount,int coupusAllCount,int coupusCount)
        {
            // Every value is cast to double before dividing so that integer division does not
            // round the shares down to 0.
            index = (double)count / (double)allcount / (((double)coupusCount / (double)coupusAllCount));
        }
        /// <summary>
        /// The word itself
        /// </summary>
        /// <returns>the word, as shown in lists</returns>
        public override string ToString()
        {
            return this.word;
        }
        /// <summary>
        /// The index from CalculateTokkakeisu
        /// </summary>
        public double Index
        {
            get
            {
                return index;
            }
        }
        /// <summary>
        /// Adds one to the count
        /// </summary>
        public void AddCount()
        {
            count++;
        }
        /// <summary>
        /// Sets the count back to 0
        /// </summary>
        public void Reset()
        {
            count = 0;
        }
        /// <summary>
        /// Compares by index (IComparable); an object that is not a Word
        /// compares equal.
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
