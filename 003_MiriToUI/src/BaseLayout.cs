/*
 * Base for per-instance key grids: construction positions the subclass's buttons in rows and can
 * switch them to uppercase.
 */
namespace MiriTo.UI
{
    abstract class BaseLayout
    {
        public abstract ObtenexKeyButton[][] Buttons { get; }

        protected BaseLayout(bool uppercase)
        {
            LayoutHelper.SetLocations(Buttons);

            if (uppercase)
                LayoutHelper.MakeUppercase(Buttons);
        }
    }
}
