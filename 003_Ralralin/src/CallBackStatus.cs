/*
 * Holds an integer status where zero means success; Succeeded maps true to 0 and false to 1.
 */
using System;


namespace Ralralin
{
    public class CallBackStatus
    {
        private Int32 _status = 0;
        public Boolean Succeeded
        {
            get { return (_status == 0); }
            set { _status = value ? 0 : 1; }
        }

        public Int32 Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public CallBackStatus()
        {
            // A new instance starts as failed.
            _status = 1;
        }
    }
}
