/*
 * Keeps the counts for one model: monitor data, 2D monitor data and model parameters, each as a
 * "used" and a "total" figure, plus two upper limits. Index, name and the has-model flag are fixed
 * by the constructor. Each count setter stores a changed value and then raises a running maximum
 * for its group (used, total or upper limit). Those maxima only grow, so lowering a count never
 * lowers them, and a fresh instance is the only way to reset them.
 */
namespace NordaTec.Components.ModelDef
{
    internal class Counting
    {
        #region Private Fields

        /// <summary>
        /// Key under which CountingDictionary stores this instance.
        /// </summary>
        private int _ModelIndex;

        /// <summary>
        /// Fixed at construction; CountingDictionary passes true when the system definition names a
        /// model executable file.
        /// </summary>
        private bool _HasModel;

        private int _UsedMonitorDataCount = 0;

        private int _Used2DMonitorDataCount = 0;

        private int _UsedModelParameterCount = 0;

        /// <summary>
        /// Largest value ever assigned to any of the three used counts, not their sum.
        /// </summary>
        private int _MaxUsedCount = 0;

        private int _TotalMonitorDataCount = 0;

        private int _Total2DMonitorDataCount = 0;

        private int _TotalModelParameterCount = 0;

        /// <summary>
        /// Largest value ever assigned to any of the three total counts.
        /// </summary>
        private int _MaxTotalCount = 0;
        
        private string _Name = string.Empty;

        /// <summary>
        /// -1 is the initial value for both limits, and MaxUpperLimitCount also starts at -1, so -1
        /// there means no higher limit has been assigned yet.
        /// </summary>
        private int _UpperLimitMonitorDataCount = -1;

        private int _UpperLimit2DMonitorDataCount = -1;

        private int _MaxUpperLimitCount = -1;

        #endregion // Private Fields

        #region Constructor

        public Counting(int modelIndex, string name, bool hasModel)
        {
            this._ModelIndex = modelIndex;
            this._Name = name;
            this._HasModel = hasModel;
        }

        #endregion
        
        #region Property

        public int ModelIndex
        {
            get
            {
                return this._ModelIndex;
            }
        }

        public string Name
        {
            get
            {
                return this._Name;
            }
        }

        public bool HasModel
        {
            get
            {
                return this._HasModel;
            }
        }

        public int UsedMonitorDataCount
        {
            get
            {
                return this._UsedMonitorDataCount;
            }
            set
            {
                // Assigning the current value skips the maximum update. A lower value is still
                // stored but leaves the maximum alone: setting 5 and then 3 gives
                // UsedMonitorDataCount 3 and MaxUsedCount 5.
                if (this._UsedMonitorDataCount != value)
                {
                    this._UsedMonitorDataCount = value;
                    UpdateMaxUsedCount(value);
                }
            }
        }

        public int Used2DMonitorDataCount
        {
            get
            {
                return this._Used2DMonitorDataCount;
            }
            set
            {
                if (this._Used2DMonitorDataCount != value)
                {
                    this._Used2DMonitorDataCount = value;
                    UpdateMaxUsedCount(value);
                }
            }
        }

        public int UsedModelParameterCount
        {
            get
            {
                return this._UsedModelParameterCount;
            }
            set
            {
                if (this._UsedModelParameterCount != value)
                {
                    this._UsedModelParameterCount = value;
                    UpdateMaxUsedCount(value);
                }
            }
        }

        /// <summary>
        /// Example: used monitor data 4, used 2D monitor data 7 and used parameters 2 give 7.
        /// </summary>
        public int MaxUsedCount
        {
            get
            {
                return this._MaxUsedCount;
            }
        }

        public int TotalMonitorDataCount
        {
            get
            {
                return this._TotalMonitorDataCount;
            }
            set
            {
                if (this._TotalMonitorDataCount != value)
                {
                    this._TotalMonitorDataCount = value;
                    UpdateMaxTotalCount(value);
                }
            }
        }

        public int Total2DMonitorDataCount
        {
            get
            {
                return this._Total2DMonitorDataCount;
            }
            set
            {
                if (this._Total2DMonitorDataCount != value)
                {
                    this._Total2DMonitorDataCount = value;
                    UpdateMaxTotalCount(value);
                }
            }
        }

        public int TotalModelParameterCount
        {
            get
            {
                return this._TotalModelParameterCount;
            }
            set
            {
                if (this._TotalModelParameterCount != value)
                {
                    this._TotalModelParameterCount = value;
                    UpdateMaxTotalCount(value);
                }
            }
        }

        public int MaxTotalCount
        {
            get
            {
                return this._MaxTotalCount;
            }
        }

        public int UpperLimitMonitorDataCount
        {
            get
            {
                return this._UpperLimitMonitorDataCount;
            }
            set
            {
                if (this._UpperLimitMonitorDataCount != value)
                {
                    this._UpperLimitMonitorDataCount = value;
                    UpdateMaxUpperLimitCount(value);
                }
            }
        }

        public int UpperLimit2DMonitorDataCount
        {
            get
            {
                return this._UpperLimit2DMonitorDataCount;
            }
            set
            {
                if (this._UpperLimit2DMonitorDataCount != value)
                {
                    this._UpperLimit2DMonitorDataCount = value;
                    UpdateMaxUpperLimitCount(value);
                }
            }
        }

        public int MaxUpperLimitCount
        {
            get
            {
                return this._MaxUpperLimitCount;
            }
        }

        #endregion // Property

        #region Private Method

        /// <summary>
        /// The comparison is strict and the maximum starts at 0, so negative counts are never
        /// recorded here.
        /// </summary>
        private void UpdateMaxUsedCount(int value)
        {
            if (value > this._MaxUsedCount)
            {
                this._MaxUsedCount = value;
            }
        }

        private void UpdateMaxTotalCount(int value)
        {
            if (value > this._MaxTotalCount)
            {
                this._MaxTotalCount = value;
            }
        }

        /// <summary>
        /// The maximum starts at -1, so any non-negative limit replaces it; while every limit stays
        /// at -1, the maximum stays -1 too.
        /// </summary>
        private void UpdateMaxUpperLimitCount(int value)
        {
            if (value > this._MaxUpperLimitCount)
            {
                this._MaxUpperLimitCount = value;
            }
        }
        #endregion
    }
}
