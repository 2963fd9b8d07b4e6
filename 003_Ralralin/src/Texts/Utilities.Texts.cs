using System.Windows.Forms;

namespace Ralralin
{
    public partial class Utilities
    {
        // The obfuscated build passes string-table ids where a text code is expected: the id's entry is the code.

        public static string GetString(int id) => GetString(StringTable.Get(id));

        public static string GetString(CategoryMess category, int id) => GetString(category, StringTable.Get(id));

        public static DialogResult ShowError(CategoryMess category, int id, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return ShowError(GetString(category, id), buttons, icon);
        }
    }
}
