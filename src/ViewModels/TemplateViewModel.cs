namespace PhantomUI.ViewModels
{
    /// <summary>
    /// A template of 20 pictures, installed or offered by the template server.
    /// </summary>
    public class TemplateViewModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string ImagePath { get; set; }

        public string ThumbPath { get; set; }

        public bool IsTmpInstalled { get; set; }

        public string Category { get; set; }
    }
}
