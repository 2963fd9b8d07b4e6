/*
 * Extends ArrayList so that mutating calls notify one listChange delegate with an integer code and
 * a payload, such as the item, the passed collection or the list itself. The base-prefixed methods
 * change the list without notifying. Update only signals, and Purge signals and then runs Clear.
 * Handlers are invoked directly inside the mutating call.
 */
namespace Ralralin
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;

    public class CBindingArrayList : ArrayList
    {

        public CBindingArrayList()
        {
            this.listChange = null;
        }

        /// <summary>
        /// A null value means no notification is sent, and each notifying method checks it before
        /// invoking.
        /// </summary>
        public listChangeHandler listChange;

        public virtual void Purge()
        {
            if ((this.listChange != null))
            {
                // Purge signals before emptying the list, and Clear then adds its own two calls,
                // so a subscribed Purge produces codes 18, 4 and 14 in that order.
                this.listChange(18, null);
            }
            this.Clear();
        }

        public override void Clear()
        {
            base.Clear();
            if ((this.listChange != null))
            {
                this.listChange(4, null);
                this.listChange(14, this);
            }
        }

        public string[] GetNamesList()
        {
            string[] names;
            names = new string[base.Count];
            int i;
            for (i = 0; (i < base.Count); i = (i + 1))
            {
                // A list of two items yields a two-element array of their ToString results in
                // index order.
                names[i] = this[i].ToString();
            }
            return names;
        }

        public StringCollection GetNamesCollection()
        {
            StringCollection namesC;
            namesC = new StringCollection();
            int i;
            for (i = 0; (i < base.Count); i = (i + 1))
            {
                namesC.Add(this[i].ToString());
            }
            return namesC;
        }

        public override int Add(object obj)
        {
            int retval;
            retval = base.Add(obj);
            if ((this.listChange != null))
            {
                this.listChange(1, obj);
            }
            return retval;
        }

        /// <summary>
        /// Appends without invoking listChange, for callers that must not trigger a notification.
        /// </summary>
        public int baseAdd(object obj)
        {
            return base.Add(obj);
        }

        public virtual int Push(object obj)
        {
            int retval;
            retval = base.Add(obj);
            if ((this.listChange != null))
            {
                // Appends exactly like Add but reports a different code, so a handler can tell the
                // two apart.
                this.listChange(16, obj);
            }
            return retval;
        }

        public override void AddRange(ICollection c)
        {
            base.AddRange(c);
            if ((this.listChange != null))
            {
                this.listChange(15, c);
            }
        }

        public void Remove(ICollection c)
        {
            // Each element removes only its first matching occurrence, and elements that are not
            // found are skipped. A single notification with a null payload follows all removals.
            foreach (object thisObj in c)
            {
                int myPos = this.IndexOf(thisObj);
                if ((myPos >= 0))
                {
                    base.RemoveAt(myPos);
                }
            }
            if ((this.listChange != null))
            {
                this.listChange(19, null);
            }
        }

        public override void Insert(int index, object value)
        {
            base.Insert(index, value);
            if ((this.listChange != null))
            {
                this.listChange(11, value);
            }
        }

        public void baseInsert(int index, object value)
        {
            base.Insert(index, value);
        }

        public virtual void Update(object obj)
        {
            if ((this.listChange != null))
            {
                this.listChange(2, obj);
            }
        }

        public override void RemoveAt(int index)
        {
            // The item is read first so the handler gets it both before and after the base
            // removal. Code 14 follows once the list becomes empty.
            object obj = this[index];
            if ((this.listChange != null))
            {
                this.listChange(3, obj);
            }
            base.RemoveAt(index);
            if ((this.listChange != null))
            {
                this.listChange(12, obj);
                if ((this.Count == 0))
                {
                    this.listChange(14, this);
                }
            }
        }

        public void baseRemoveAt(int index)
        {
            base.RemoveAt(index);
        }

        public int FindIndex(object obj)
        {
            // Returns -1 when the object is absent.
            return base.IndexOf(obj);
        }

        public int GetNumItems()
        {
            return this.Count;
        }
    }
}
