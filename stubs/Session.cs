// Stand-in support shared by the driver and analyser stand-ins in this folder: no instrument or
// program stands behind them, so every call that sets something or acts is printed as one line
// on standard output, naming the session it reached.
using System;
using System.Collections.Generic;

namespace Stubs
{
    /// <summary>
    /// Something the stand-ins report for, under its resource name.
    /// </summary>
    public class Reporter
    {
        public string Resource = "";

        public void Log(string member, params object[] values)
        {
            Console.WriteLine(Resource + " " + member + " " + string.Join(" ", values));
        }

        public T Set<T>(string member, T value)
        {
            Log(member + " =", value);
            return value;
        }
    }

    /// <summary>
    /// One part of a session, reached through a property of it.
    /// </summary>
    public class Part
    {
        protected readonly Reporter owner;

        public Part(Reporter owner)
        {
            this.owner = owner;
        }
    }

    /// <summary>
    /// What every driver session offers.
    /// </summary>
    public interface ISession
    {
        void Initialize(string resourceName, bool idQuery, bool reset, string optionString);
        bool Initialized { get; }
        void Close();
        void Apply();
        ErrorQueue Utility { get; }
    }

    /// <summary>
    /// A driver session. Open holds the sessions now initialized, so that a trigger from one
    /// reaches the others.
    /// </summary>
    public class Session : Reporter, ISession
    {
        public static readonly List<Session> Open = new List<Session>();

        public bool Initialized { get; private set; }
        public ErrorQueue Utility { get; } = new ErrorQueue();

        public void Initialize(string resourceName, bool idQuery, bool reset, string optionString)
        {
            Resource = resourceName;
            Initialized = true;
            Open.Add(this);
            Log("Initialize", "idQuery=" + idQuery, "reset=" + reset, optionString);
        }

        public void Close()
        {
            Log("Close");
            Initialized = false;
            Open.Remove(this);
        }

        public void Apply()
        {
            Log("Apply");
        }
    }

    /// <summary>
    /// The error queue is always empty.
    /// </summary>
    public class ErrorQueue
    {
        public void ErrorQuery(out int errorCode, out string errorMessage)
        {
            errorCode = 0;
            errorMessage = "No error";
        }
    }
}
