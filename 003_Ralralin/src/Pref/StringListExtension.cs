/*
 * Extension methods on List<string> that copy a list into a new list and compare two lists for
 * equal length and equal strings at each index.
 */
using System.Collections.Generic;

namespace Ralralin.Pref
{
    public static class StringListExtension
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<string> Copy(this List<string> list)
        {
            string[] elemArray = new string[list.Count];
            list.CopyTo(elemArray);
            // The copy holds the same string references, which is enough because strings cannot be
            // changed, but the list itself is independent of the source.
            return new List<string>(elemArray);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool EqualsTo(this List<string> list, List<string> listToCompare)
        {
            if (list.Count != listToCompare.Count)
                return false;
            for (int i = 0; i < listToCompare.Count; i++)
            {
                // Uses string equality, which is ordinal and case-sensitive. A null element in the
                // first list throws here, while a null in the second list only makes the
                // comparison false.
                if (!list[i].Equals(listToCompare[i]))
                    return false;
            }
            return true;
        }
    }
}
