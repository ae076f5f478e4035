/*
 * Declares an empty IS2DataLib class and LinesData, a serializable holder for a list of Line
 * objects.
 */
using System;
using System.Collections.Generic;

namespace IS2DataLibrary
{
    public class IS2DataLib
    {
        public IS2DataLib()
        {
            
        }
        
    }
    [Serializable]
    public class LinesData
    {
        public List<Line> Lines;

        public LinesData()
        { 
            
        }
    }

    
}
