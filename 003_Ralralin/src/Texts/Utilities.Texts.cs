using System.Windows.Forms;

namespace Ralralin
{
    public partial class Utilities
    {
        // The obfuscated build passes string-table ids where a text code is expected: the id's entry is the code.

        public static string GetString(int id) => GetString(StringTable.Get(id));

        public static string GetString(CategoryMess category, int id) => GetString(category, StringTable.Get(id));

        // text number 'index' of a class's texts, code "<class><category><index>" (a separator is found with the texts)
        public static string GetString(CategoryMess category, int index, string classString)
        {
            return GetString(category == CategoryMess.Separator ? CategoryMess.Info : category, classString + category + index);
        }

        public static DialogResult ShowError(CategoryMess category, int id, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return ShowError(GetString(category, id), buttons, icon);
        }
    }
}
