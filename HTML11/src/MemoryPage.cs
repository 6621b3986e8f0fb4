namespace HTML11 {
    /// <summary>
    /// A page is either a static file with its text in memory or a dynamic page addressed by URL.
    /// </summary>
    public class MemoryPage {
        public MemoryPage(string path, string data) {
            this.path = path;
            this.data = data;
            isDynamic = false;
        }

        public MemoryPage(string path) {
            this.path = path;
            isDynamic = true;
        }

        public bool IsDynamic() {
            return isDynamic;
        }

        public bool IsStatic() {
            return !IsDynamic();
        }

        public string path;             // if IsDynamic == true then path is url, otherwise path is the file path
        public string data;             // if IsDynamic == false then data is document text, otherwise data is empty
        readonly bool isDynamic;
    }
}
