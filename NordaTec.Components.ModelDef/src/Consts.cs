namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// Characters and names the definitions use when they check and build parameter names.
    /// </summary>
    internal static class Consts
    {
        public const string K_ASTERISK = "*";
        public const string K_BRACKET_LEFT = "[";
        public const string K_COMMA = ",";
        public const string K_PARENTHESIS_LEFT = "(";
        public const string K_PARENTHESIS_RIGHT = ")";
        public const string K_SLASH = "/";
        // the misspelt name older models carry, and the name it is replaced with
        public const string K_NAME_SAMPLINGINERVAL = "SamplingInerval";
        public const string K_NAME_SAMPLINGINTERVAL = "SamplingInterval";
        public const char K_NUMBER0 = '0';
        public const char K_NUMBER9 = '9';
        public const char K_UNDERBAR_CHAR = '_';
        public const char K_NULLCHAR = '\0';
        public const char K_COL_a = 'a';
        public const char K_COL_z = 'z';
    }

    /// <summary>
    /// Indexes of the system code parameters that carry the sampling settings.
    /// </summary>
    internal static class ParameterIndex
    {
        public const int Sampling_SampleTime = 1034021009;
        public const int StatusBlock_SamplingDecimationCount = 1031701002;
        public const int StatusBlock_StepSize = 1034701003;
    }
}
