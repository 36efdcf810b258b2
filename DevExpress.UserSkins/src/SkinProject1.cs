/*
 * Provides a fixed two-string skin description.
 */
namespace DevExpress.UserSkins
{
    public class SkinProject1
    {
        public SkinProject1()
        {
        }

        /// <summary>
        /// Each read returns a newly built array.
        /// </summary>
        public string[] SkinInfo1 =>
            new string[] { "AP Default", "ap default." };    
    }
}
