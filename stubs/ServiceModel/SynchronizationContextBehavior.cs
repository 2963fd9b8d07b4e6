// Stand-in for what .NET's WCF does and Mono's System.ServiceModel does not: a service whose host is
// opened on a thread with a SynchronizationContext (ServiceBehaviorAttribute.UseSynchronizationContext,
// true by default) gets its calls through that context. Opened on the main window's thread (the
// WindowsFormsSynchronizationContext), each call then runs on that thread. Mono keeps the context in
// DispatchRuntime.SynchronizationContext but never uses it: this behaviour sends each operation
// through the context captured when the host opens. .NET's dispatcher also calls an asynchronous
// operation's End once its result completes; Mono's calls it right after Begin, so End waits for it here.
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;

namespace Ralralin.Services
{
    public sealed class SynchronizationContextBehavior : IServiceBehavior
    {
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            if (context == null)
                return;
            foreach (ChannelDispatcherBase channel in serviceHostBase.ChannelDispatchers)
            {
                ChannelDispatcher dispatcher = channel as ChannelDispatcher;
                if (dispatcher == null)
                    continue;
                foreach (EndpointDispatcher endpoint in dispatcher.Endpoints)
                {
                    endpoint.DispatchRuntime.SynchronizationContext = context;
                    foreach (DispatchOperation operation in endpoint.DispatchRuntime.Operations)
                        operation.Invoker = new Invoker(operation.Invoker, context);
                }
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        private sealed class Invoker : IOperationInvoker
        {
            private readonly IOperationInvoker inner;
            private readonly SynchronizationContext context;

            public Invoker(IOperationInvoker inner, SynchronizationContext context)
            {
                this.inner = inner;
                this.context = context;
            }

            public bool IsSynchronous
            {
                get { return inner.IsSynchronous; }
            }

            public object[] AllocateInputs()
            {
                return inner.AllocateInputs();
            }

            private T Send<T>(Func<T> call)
            {
                T result = default(T);
                Exception error = null;
                context.Send(delegate
                {
                    try
                    {
                        result = call();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                }, null);
                if (error != null)
                    throw error;
                return result;
            }

            public object Invoke(object instance, object[] inputs, out object[] outputs)
            {
                object[] outs = null;
                object result = Send(() => inner.Invoke(instance, inputs, out outs));
                outputs = outs;
                return result;
            }

            public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
            {
                return Send(() => inner.InvokeBegin(instance, inputs, callback, state));
            }

            public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
            {
                object[] outs = null;
                result.AsyncWaitHandle.WaitOne();   // on a dispatcher thread: the main window's thread stays free to end the operation
                object value = Send(() => inner.InvokeEnd(instance, out outs, result));
                outputs = outs;
                return value;
            }
        }
    }
}
