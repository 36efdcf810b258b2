/*
 * Exception for invalid model information, carrying the indices of the affected models.
 */
namespace NordaTec.Components.ModelDef
{
	internal class InvalidModelInfoException : TargetException
	{
		public InvalidModelInfoException(params int[] modelIndices)
		    : base(NordaTec.Components.ModelDef.Properties.Resources.Exception_DetectInvalidModelInformation, modelIndices)
		{
		}
	}
}
