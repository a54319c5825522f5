/*
 * Carries one email notification: its on/off Status, its EmailNotifyType, a subject and content.
 * The class is marked serializable.
 */
using System;

namespace SelfServiceComman
{
    [Serializable]
    public class EmailNotify
    {
        public EmailNotify()
        {
            
        }

       

        public bool Status;
        public EmailNotifyType NotifyType;
        public string Subject;
        public string Content;
    }
}
