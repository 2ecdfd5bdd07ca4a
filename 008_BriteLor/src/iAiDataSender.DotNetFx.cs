/*
 * Interface taking question and response lists, running validation, and sending with a bool
 * result.
 */
using System.Collections.Generic;

namespace BriteLor
{
    public interface IAiDataSender
    {   
        void SetQuestion(List<string> questions);
        void SetResponses(List<string> responses);
        void RunValidation();
        bool Send();
    }
}
