/*
 * Holds one journal entry's ID, name, text and chapter number.
 */
namespace ZaldaLio
{
    public class JournalEntry
    {
        public string ID;
        public string Name;
        public string Text;
        public int Chapter;

        public JournalEntry() { }

        public JournalEntry(string id)
        {
            ID = id;
        }
    }
}
