/*
 * Holds the self-service registration settings. The constructor starts the question list empty and
 * gives the four numeric limits their defaults.
 */
using System.Collections.Generic;

namespace SelfServiceComman
{
    public class SSRegistration
    {

        public List<string> Questionlist;
        public int noofAnswersToReg;
        public int noofUserQuestn;
        /// <summary>
        /// Neither this flag nor sameAnsForQue is set by the constructor, so both start false.
        /// </summary>
        public bool ansNotExistinQue;
        public int minAnsLength;
        public int noofCharinQue;
        public bool sameAnsForQue;

        public SSRegistration()
        {

            Questionlist = new List<string>();
            noofAnswersToReg = 3;
            noofUserQuestn = 2;
            minAnsLength = 5;
            noofCharinQue = 15;


        }
    }
}
