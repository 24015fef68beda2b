/*
 * Names row kinds 0 to 2, which PlayerPropCategories turns into item types.
 */
namespace VelriDor.Android.Classes.UI
{
    public enum GameViewType { Category = 0, StockProps = 1, TeamProps = 2 }
}
