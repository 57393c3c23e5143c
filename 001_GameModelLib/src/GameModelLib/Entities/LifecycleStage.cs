/*
 * Holds a named lifecycle stage bounded by integer start and end moments. The class only stores
 * these values and does not check that the start comes before the end.
 */
namespace GameModelLib
{
    public class LifecycleStage
    {
        private string _name;
        private int _startMoment;
        private int _endMoment;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int StartMoment
        {
            get { return _startMoment; }
            set { _startMoment = value; }
        }

        public int EndMoment
        {
            get { return _endMoment; }
            set { _endMoment = value; }
        }

        /// <summary>
        /// By default the name is empty and the stage has zero length at moment 0.
        /// </summary>
        public LifecycleStage()
        {
            _name = "";
            _startMoment = 0;
            _endMoment = 0;
        }

        public LifecycleStage(string name, int startMoment, int endMoment)
        {
            _name = name;
            _startMoment = startMoment;
            _endMoment = endMoment;
        }
    }
}
