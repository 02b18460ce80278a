namespace com.torrino.ui
{
    /// <summary>
    /// A menu tree entry; MainMenuAdapter stores it as JSON in the node's Tag.
    /// </summary>
    public class DialogMenuItem
    {
        public DialogMenuItem(int index, string text, string description, DialogMenuType menuType)
        {
            Index = index;
            Text = text;
            Description = description;
            MenuType = menuType;
        }

        public int Index { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
        public DialogMenuType MenuType { get; set; }
    }
}
