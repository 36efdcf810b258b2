using System;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// DataTypes 列挙型
    /// </summary>
    public enum DataTypes
    {
        /// <summary>
        /// Values are explicit integers, and each comment names the matching target type.
        /// Renumbering changes any stored or transmitted value.
        /// </summary>
        Double			= 0,	/* Real_T     */
        Single			= 1,	/* Real32_T   */
        Int8			= 2,	/* Int8_T     */
        UInt8			= 3,	/* UInt8_T    */
        Int16			= 4,	/* Int16_T    */
        UInt16			= 5,	/* UInt16_T   */
        Int32			= 6,	/* Int32_T    */
        UInt32			= 7,	/* UInt32_T   */
        Boolean			= 8		/* Boolean_T  */
    }

    /// <summary>
    /// ConditionModes 列挙型
    /// </summary>
    public enum ConditionModes
    {
        /// <summary>
        /// Selects whether acquisition starts on a trigger condition or on time.
        /// </summary>
        Trigger			= 0,
        Time			= 1
    }

    /// <summary>
    /// TriggerSources 列挙型
    /// </summary>
    public enum TriggerSources
    {
        Signal			= 0,
        Parameter		= 1,
        // the XIL server's names: a host variable is set as a parameter, a target one is monitored
        C_MonitorHost	= Parameter,
        C_MonitorTarget	= Signal
    }

    /// <summary>
    /// TriggerOperators 列挙型
    /// </summary>
    public enum TriggerOperators
    {
        /// <summary>
        /// Keep these numbers stable, because the operator is identified by its integer value.
        /// </summary>
        Equal			= 0,
        LessThan		= 1,
        GreaterThan		= 2,
        LessThanOrEqual	= 3,
        GreaterThanOrEqual = 4,
        NotEqual = 5,
        // the XIL server's names
        C_LessThanEqual = LessThanOrEqual,
        C_GreaterThanEqual = GreaterThanOrEqual
    }

    /// <summary>
    /// TriggerLogics 列挙型
    /// </summary>
    public enum TriggerLogics
    {
        /// <summary>
        /// Zero is Disable, so a default-initialised value combines no triggers.
        /// </summary>
        Disable		= 0,
        And			= 1,
        Or			= 2,
        C_And		= And
    }

    /// <summary>
    /// IpolTypes 列挙型
    /// </summary>
    public enum IpolTypes
    {
        Step		= 0,
        Linear		= 1
    }

    /// <summary>
    /// OperationTypes 列挙型
    /// </summary>
    public enum OperationTypes
    {
        Numerical	= 0,
        Formula		= 1,
        // the XIL server's name: a plain gain/offset map
        C_SimpleMap	= Numerical
    }
}
