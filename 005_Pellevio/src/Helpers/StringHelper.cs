using System;

namespace Helpers
{
	/// <summary>
	/// Summary description for Utility.
	/// </summary>
	internal class StringHelper
	{
		// Revisar si el texto especificado es null o no tiene valor
        public static bool IsNullOrBlank(string text) 
        {
            return ( text == null || text.Trim().Length == 0 );
        }
		
        public static bool ArraysEqual(string[] identical, string[] compareAgainst)
        {
            // Exactly one null array means the arrays are unequal. Two nulls count as equal.
            if ((identical == null && compareAgainst != null) ||
                (compareAgainst == null && identical != null))
                return false;

            if (identical == null && compareAgainst == null)
                return true;

            if (identical.Length != compareAgainst.Length)
                return false;

            // CompareTo is culture-sensitive, and a null element in the first array throws.
            for (int index = 0; index < identical.Length; index++)
                if (identical[index].CompareTo(compareAgainst[index]) != 0)
                    return false;

            return true;
        }

        // Obtiene los valores de la matriz de cadenas a partir de la posición 1 (inclusiva) hasta la 
        // última posición de la matriz
        public static string[] Tail(string[] identical)
        {
            // The result drops the first element, so {"a","b","c"} gives {"b","c"}. An empty array
            // gives a size of -1 and the allocation throws.
            string[] subset = new string[ unchecked( identical.Length - 1 )];

            for (int index = 1; index < identical.Length; index++)
                subset[index -1] = identical[index];

            return subset;
        }

		/// <summary>
		/// Turns null into an empty string so it can be assigned to a label's Text directly.
		/// </summary>
		public static string OrEmpty(string text) 
        {
            if(text == null) 
                return String.Empty;
            
            return text;
        }
	}
}
