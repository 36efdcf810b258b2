/*
 * Defines integer tag-type codes for I/O parameters as compile-time constants, visible only within
 * this assembly because the class has no access modifier.
 */
namespace NordaTec.Components.ModelDef
{
    class CIMSConstant
    {
        /// <summary>
        /// All eight values are distinct, so each can identify one parameter kind.
        /// </summary>
        public const int K_IOPARAMTAGTYPE_DECIMATIONCOUNT = 1031620004;
        public const int K_IOPARAMTAGTYPE_SAMPLINGINTERVAL = 1034021009;
        public const int K_IOPARAMTAGTYPE_STEPSTARTEVENTTYPE = 1031701001;
        public const int K_IOPARAMTAGTYPE_SAMPLINGDECIMATIONCOUNT = 1031701002;
        public const int K_IOPARAMTAGTYPE_OVERRUNERRORPROCESSTYPE = 1031701004;
        public const int K_IOPARAMTAGTYPE_BUFFEROVERRUNERRORPROCESSTYPE = 1031701005;
        public const int K_IOPARAMTAGTYPE_TIMERINTERVAL = 1034701003;
        public const int K_IOPARAMTAGTYPE_THMONITORINTERVAL = 1034701027;
    }
}
