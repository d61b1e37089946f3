using System;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// One exchange of an employee with the chatbot: the question asked in a module and the answer given.
    /// </summary>
    public class ChatbotHistoryDS
    {
        public string sModuleName { get; set; }

        public string sQuestion { get; set; }

        public string sAnswer { get; set; }

        public DateTime? dDate { get; set; }
    }
}
