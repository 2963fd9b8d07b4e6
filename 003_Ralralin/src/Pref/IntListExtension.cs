/*
 * Extension methods on List<int> that make an independent copy of a list and compare two lists
 * element by element in order.
 */
using System.Collections.Generic;

namespace Ralralin.Pref
{
    public static class IntListExtension
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<int> Copy(this List<int> list)
        {
            // The copy goes through an array so that the new list shares no storage with the
            // source, and later changes to either list leave the other unchanged.
            int[] elemArray = new int[list.Count];
            list.CopyTo(elemArray);
            return new List<int>(elemArray);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool EqualsTo(this List<int> list, List<int> listToCompare)
        {
            // Lists of different length differ at once. Equal lengths then require the same value
            // at each index, so [1,2] and [2,1] are not equal.
            if (list.Count != listToCompare.Count)
                return false;
            for (int i = 0; i < listToCompare.Count; i++)
            {
                if (list[i] != listToCompare[i])
                    return false;
            }
            return true;
        }
    }
}
