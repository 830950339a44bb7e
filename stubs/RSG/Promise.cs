// Stand-in for the RSG promise library (not served by NuGet): a promise that settles once; a
// handler added after it settled runs at once.
using System;
using System.Collections.Generic;

namespace RSG
{
    public interface IPromise<T>
    {
        IPromise<T> Then(Action<T> onResolved);
        IPromise<T> Catch(Action<Exception> onRejected);
    }

    public class Promise<T> : IPromise<T>
    {
        readonly List<Action> handlers = new List<Action>();
        bool settled;
        T value;
        Exception error;

        public void Resolve(T value) => Settle(value, null);
        public void Reject(Exception ex) => Settle(default, ex);

        public IPromise<T> Then(Action<T> onResolved) => Add(() => { if (error == null) onResolved(value); });
        public IPromise<T> Catch(Action<Exception> onRejected) => Add(() => { if (error != null) onRejected(error); });

        void Settle(T result, Exception ex)
        {
            if (settled) return;
            settled = true;
            value = result;
            error = ex;
            handlers.ForEach(h => h());
            handlers.Clear();
        }

        IPromise<T> Add(Action handler)
        {
            if (settled) handler();
            else handlers.Add(handler);
            return this;
        }
    }
}
