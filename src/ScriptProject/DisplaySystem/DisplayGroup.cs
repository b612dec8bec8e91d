/*
 * Ordered list of display entries that share one key. Add sets each entry's Owner to this group,
 * ShowAll calls Show on every entry in insertion order, and Clear disposes every entry before
 * emptying the list.
 */
using System.Collections.Generic;

namespace ScriptProject.DisplaySystem
{
    public class DisplayGroup
    {
        public readonly string GroupKey;
        List<DisplayBase> displayList = new List<DisplayBase>();

        public DisplayGroup(string _key)
        {
            GroupKey = _key;
        }

        public DisplayBase this[int _index]
        {
            get { return displayList[_index]; }
            set { displayList[_index]=value; }
        }

        public int Count {get{return displayList.Count;}}

        public void Add(DisplayBase _display)
        {
            _display.Owner = this;
            displayList.Add(_display);
        }

        public void Remove(DisplayBase _display)
        {
            // Remove and RemoveAt drop an entry without disposing it or resetting its Owner.
            displayList.Remove(_display);
        }

        public void RemoveAt(int _index)
        {
            displayList.RemoveAt(_index);
        }

        public void Clear()
        {
            int count = displayList.Count;
            for (int i = 0; i < count; i++)
            {
                // Each entry is disposed before the list is cleared so none is dropped unreleased;
                // the group's Dispose only does this.
                displayList[i].Dispose();
            }

            displayList.Clear();
        }

        public void ShowAll()
        {
            int count = displayList.Count;
            for (int i = 0; i < count; i++)
            {
                displayList[i].Show();
            }
        }

        public void Dispose()
        {
            Clear();
        }


    }
}
