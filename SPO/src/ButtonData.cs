/*
 * Carries an action code, a file path and a form code into ListFile.OpenRecentFile, which casts
 * the two ints to ButtonAction and FormCode; only the constructor assigns them.
 */
namespace SPO
{
    using System;

    public class ButtonData
    {
        private int FAction;
        private string FFileName;
        private int FFormCode;

        public int Action 
        { 
            get 
            {
                return this.FAction;
            }
        }

        public string FileName 
        { 
            get 
            {
                return this.FFileName;
            }
        }

        public int FormCode 
        { 
            get 
            {
                return this.FFormCode;
            }
        }

        /// <summary>
        /// Values are stored unchecked, so any int reaches OpenRecentFile's switches.
        /// </summary>
        public ButtonData(int AAction, string AFileName, int AFormCode)
        {
            this.FAction = AAction;
            this.FFileName = AFileName;
            this.FFormCode = AFormCode;
        }
    }
}
