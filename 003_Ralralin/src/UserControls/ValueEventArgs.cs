/*
 * Event data that carries a slider's integer position and its scaled value; the one-argument
 * constructor stores the same integer in both, so ScaledValue then equals Value.
 */
using System;

namespace Ralralin.UserControls
    {
    public class ValueEventArgs : EventArgs
        {
        public ValueEventArgs(int value)
            {
            this.scaledValue = this.value = value;
            }

        public ValueEventArgs(int value, double scaledValue)
            {
            this.value = value;
            this.scaledValue = scaledValue;
            }

        public int Value
            {
            get { return this.value; }
            }

        public double ScaledValue
            {
            get { return this.scaledValue; }
            }

        private int value;
        private double scaledValue;
        }
    }
