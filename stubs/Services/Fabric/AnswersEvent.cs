// Stand-in record of one event logged to Fabric Answers (analytics SDK not available here).
using System.Collections.Generic;

namespace Fabric.Answers
{
    public class AnswersEvent
    {
        internal AnswersEvent(string name, Dictionary<string, object> attributes)
        {
            Name = name;
            Attributes = attributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(attributes);
        }

        public string Name { get; private set; }
        public IReadOnlyDictionary<string, object> Attributes { get; private set; }
    }
}
