/*
 * Stands in for any interface T by means of RealProxy. Each call made through Service arrives in
 * Invoke, which records the method name and arguments in Calls. Invoke then returns whatever the
 * delegate registered for that name through Answer returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace OptionsNavigator.Tests.Helpers
{
    /// <summary>
    /// A service interface answered by one delegate a method, recording each call's arguments.
    /// </summary>
    public class ServiceFake<T> : RealProxy
    {
        /// <summary>
        /// Answers are keyed by method name only, so overloads share one answer, and a later Answer
        /// for the same name replaces an earlier one.
        /// </summary>
        private readonly Dictionary<string, Func<object[], object>> m_answers = new Dictionary<string, Func<object[], object>>();

        public ServiceFake()
            : base(typeof(T))
        {
        }

        public List<KeyValuePair<string, object[]>> Calls { get; } = new List<KeyValuePair<string, object[]>>();

        public T Service
        {
            get { return (T)GetTransparentProxy(); }
        }

        public ServiceFake<T> Answer(string method, Func<object[], object> answer)
        {
            m_answers[method] = answer;
            // Returns this, so that several answers can be chained onto the constructor.
            return this;
        }

        public override IMessage Invoke(IMessage message)
        {
            IMethodCallMessage call = (IMethodCallMessage)message;
            Calls.Add(new KeyValuePair<string, object[]>(call.MethodName, call.Args));
            Func<object[], object> answer;
            // A method with no registered answer returns null.
            object result = m_answers.TryGetValue(call.MethodName, out answer) ? answer(call.Args) : null;
            // The ReturnMessage carries the result with no out arguments, and keeps the call's
            // context.
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
