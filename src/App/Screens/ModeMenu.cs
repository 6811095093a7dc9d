/*
 * Offers one-player, two-player and battle modes by handing each choice to the menu screen. Back
 * reverts settings.
 */
using Game;

namespace App.Screens {
    internal class
ModeMenu : MenuBase {
        public ModeMenu (GameEngine engine, MenuScreen menu)
        : base(engine, menu){
            AddItem(new MenuItem(MenuLabel.OnePlayer, "One Player", menu.OnPasscodeEntered));
            AddItem(new MenuItem(MenuLabel.TwoPlayer, "Two Player", menu.ShowHeroSelectMulti));
            AddItem(new MenuItem(MenuLabel.Coop, "Battle", menu.ShowHeroSelectCoop));
            AddItem(new MenuItem(MenuLabel.Back, "Back", menu.RevertSettings));
            // Initialization
            OpenScreen(MenuId.Main);
            // Replaces the Back preselection made by OpenScreen with the first row; SelectIndex
            // clears the selection instead if that row has no action.
            SelectIndex(0);
        }
    }
}
