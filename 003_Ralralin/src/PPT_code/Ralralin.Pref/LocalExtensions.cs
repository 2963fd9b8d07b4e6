/*
 * Joins a string array into one string with ";" between items, so {"a","b","c"} gives "a;b;c".
 */
using System.Runtime.CompilerServices;

namespace Ralralin.Pref {
  public static class LocalExtensions {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string Concatenate(this string[] strings) {
      string result = string.Empty;
      // A null or empty array yields an empty string; adding the last item after the loop keeps a
      // ";" off the end.
      if(strings != null && strings.Length != 0) {
        for (int i = 0; i < strings.Length - 1; i++) {
          result += strings[i] + ";";
        }
        result += strings[strings.Length - 1];
      }
      return result;
    }
  }
}
