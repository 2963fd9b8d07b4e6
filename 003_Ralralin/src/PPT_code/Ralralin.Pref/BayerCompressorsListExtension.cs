/*
 * Extends lists of BayerCompressors with a copy that returns a new list of the same items, and a
 * comparison that checks the items one by one, in order.
 */
using PelneVex;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Ralralin.Pref {
  public static class BayerCompressorsListExtension {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<BayerCompressors> Copy(this List<BayerCompressors> list) {
      // The returned list is separate, so adding or removing items in either list leaves the other
      // unchanged.
      var bayerCompressorsArray = new BayerCompressors[list.Count];
      list.CopyTo(bayerCompressorsArray);
      return new List<BayerCompressors>(bayerCompressorsArray);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool EqualsTo(this List<BayerCompressors> list, List<BayerCompressors> listToCompare) {
      // The lengths must match first; after that, a difference at any position gives false.
      if (list.Count != listToCompare.Count) return false;
      for(int i = 0; i < listToCompare.Count; i++) {
        if(list[i] != listToCompare[i]) return false;
      }
      return true;
    }
  }
}
