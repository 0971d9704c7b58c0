/*
 * A bindable menu entry that holds a font glyph, title, details text and navigation key, and
 * displays its Title.
 */
using Cyrotor.Interfaces;

namespace MimeBex.ViewModels {
    public class MenuItem : CommandableListItem {
        public string FontImage { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public string NavigationKey { get; set; }

        public override string ToString() {
            return Title;
        }
    }
}
