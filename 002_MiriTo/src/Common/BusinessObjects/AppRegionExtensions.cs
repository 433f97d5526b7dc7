/*
 * Named checks for the China and Japan values of AppRegion, each one a plain equality test.
 */
namespace MiriTo.Common.BusinessObjects
{
    public static class AppRegionExtensions
    {
        public static bool IsChina(this AppRegion region)
        {
            return region == AppRegion.China;
        }

        public static bool IsJapan(this AppRegion region)
        {
            return region == AppRegion.Japan;
        }
    }
}
