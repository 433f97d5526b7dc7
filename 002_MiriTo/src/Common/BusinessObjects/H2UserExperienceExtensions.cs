/*
 * Named checks for the Disabled and Manual values of H2UserExperience. Any other value makes both
 * return false.
 */
namespace MiriTo.Common.BusinessObjects
{
    public static class H2UserExperienceExtensions
    {
        public static bool IsDisabled(this H2UserExperience experience)
        {
            return experience == H2UserExperience.Disabled;
        }

        public static bool IsManual(this H2UserExperience experience)
        {
            return experience == H2UserExperience.Manual;
        }
    }
}
