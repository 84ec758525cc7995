/*
 * A progress window with its own running counter. SetMax resets the counter and the bar's range,
 * AddMax widens the range, and DoStep adds to the counter and pushes the total to the bar through
 * the window's dispatcher. DoEnd steps the bar up to its maximum and then closes the window.
 */
using System.Windows;
using System.Windows.Threading;
using System.Threading;
using System.Windows.Controls.Primitives;

namespace SPO.Controls
{
    public partial class Progrss : Window
    {
        private delegate void UpdateProgressBarDelegate(DependencyProperty dp, object value);
        //делегат обратного вызова делегат обратного вызова
        private double value;
        public Progrss()
        {
            InitializeComponent();

        }
        public void SetMax(double max)
        {
            // Only the counter is reset here; the bar's displayed Value stays as it is until the
            // next DoStep.
            value = 0;
            Proc.Minimum = 0;
            Proc.Maximum = max;
        }
        public void AddMax(double max)
        {
            Proc.Maximum += max;
        }
        public void DoStep()
        {
            DoStep(1);
        }
        public void DoStep(double delta)
        {
            UpdateProgressBarDelegate updProgress      = new UpdateProgressBarDelegate(Proc.SetValue); 
            value += delta;
            // Dispatcher.Invoke runs SetValue synchronously on the window's thread, so DoStep can
            // be called from a worker thread.
            this.Dispatcher.Invoke(updProgress, System.Windows.Threading.DispatcherPriority.Normal
                , new object[] { RangeBase.ValueProperty, value });    
        }
        public void DoEnd()
        {
           
            // Proc.Value is read directly, so this loop must run on the window's thread. Example:
            // with Maximum 10 and Value 7, three single steps bring the bar to 10.
            while (Proc.Value < Proc.Maximum)
            {
                DoStep();
                Thread.Sleep(1);            
            }
            this.Close();            
        }
            
    }
}
