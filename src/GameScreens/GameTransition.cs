namespace Pelravo.GameScreens
{
    /// <summary>
    /// Enums for the transitions between the screens manager by GameScreenManager.
    /// </summary>
    public enum GameTransition
    {
        /// <summary>
        /// Being the first member, None is also the default value of any unset transition field.
        /// </summary>
        None, //Used for nothing

        FadeIn, //Fade in the current screen over the current screen
        FadeOut, //Fade out the current screen

        MoveToDefault, //Move streight to the default screen
        MoveToLevelSelect, //Move making the LevelSelect go left off screen
        MoveToMultiplayer, //Move making the Multiplayer go down off screen
        MoveToHelpScreen, //Move making the Help screens go up off screen
        MoveToAchievements, //Move making the Achievements go right off screen
        MoveToOptions, //Moving to the options screen
        /// <summary>
        /// ScrollLeft and ScrollRight name no target screen, unlike the MoveTo transitions.
        /// </summary>
        ScrollLeft,
        ScrollRight,

        PurchasePelravo,
    }
}
