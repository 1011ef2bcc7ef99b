// Stand-in for HttpHelper, the client of the licence / report server (not in the project).
// It contacts nothing: every call is answered "refused" (code 300, the server's "invalid" answer).

namespace HttpHelper
{
    /// <summary>Answer of the licence server.</summary>
    public class ResponseEntity
    {
        public int Code;
        public string Message = "";
        public string Data = "";
        public int Number;
        public int Tag;
    }

    /// <summary>Sends requests to one server.</summary>
    public class HttpSendWebMan
    {
        private readonly string server;

        public HttpSendWebMan(string server)
        {
            this.server = server;
        }

        /// <summary>Posts <paramref name="json"/> to <paramref name="path"/>; the stand-in refuses every request.</summary>
        public ResponseEntity AutoHandle(string path, string json)
        {
            return new ResponseEntity { Code = 300, Message = "refused: " + server + path };
        }
    }
}
