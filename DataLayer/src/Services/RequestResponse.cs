using System.Collections.Generic;


namespace DataLayer.Services
{

    /// <summary>
    /// Holds one paged request's outcome; content accumulates one JSON string per record while
    /// next_url points at the following page.
    /// </summary>
    public class RequestResponse
    {
        public RequestStatus ret_code;
        public List<string> content = new List<string>();    //json serialized records, one per string
        public string json_content;
        public int rec_counter;                 //records we have processed so far
        /// <summary>
        /// Starts empty rather than null, so callers can test for a further page without a null
        /// check.
        /// </summary>
        public string next_url = string.Empty;  //URL for next set of records
        public int id;                          //Used as a request identifier to support async queries

        public RequestResponse()
        {
        }

        public RequestResponse(RequestStatus retCode)
        {
            ret_code = retCode;
        }


        public void AddContent(string json)
        {
            this.content.Add(json);
        }


        /// <summary>
        /// Enumerates the live list, so adding content during enumeration makes the enumerator
        /// throw.
        /// </summary>
        public IEnumerator<string> GetContentEnumerator()
        {
            return content.GetEnumerator();
        }
    }
}
