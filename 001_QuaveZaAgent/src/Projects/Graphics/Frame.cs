/*
 * Holds a Logo with two integers, a number and a delay, as a plain record that does no checks.
 * Each field starts at the language default, null or zero, until a caller sets it.
 */
using QuaveZa.Agent;
using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Projects.Graphics
{
    /***********************************/
    /*             Frame               */
    /***********************************/
    public class Frame
    {
        /* Vars ***********************/
        public Logo mData;
        /// <summary>
        /// These fields are public, so code can write them directly or through the properties
        /// below, and both paths change the same value; nothing keeps them positive.
        /// </summary>
        public int mNumber;
        public int mDelay;

        /* Props **********************/
        public Logo Data
        {
            get
            {
                return mData;
            }
            set
            {
                mData = value;
            }
        }
        public int Number
        {
            get
            {
                return mNumber;
            }
            set
            {
                mNumber = value;
            }
        }
        public int Delay
        {
            get
            {
                return mDelay;
            }
            set
            {
                mDelay = value;
            }
        }
    }
}
