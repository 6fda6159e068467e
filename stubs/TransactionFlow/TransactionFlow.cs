// Stand-in for WCF's transaction flow (MSDTC, WS-AtomicTransaction), which Mono lacks.
// Client side: each call carries the LocalIdentifier of the caller's Transaction.Current as a header.
// Service side: a call without a flowed transaction to an operation whose TransactionFlow says
// Mandatory is refused with a fault before it runs; an operation whose OperationBehavior says
// TransactionScopeRequired runs inside a TransactionScope over one service-side
// CommittableTransaction per flowed identifier. When an
// operation with TransactionAutoComplete=true returns normally, that transaction is committed and
// forgotten; an operation that throws rolls it back. Nothing is distributed: the service's
// transaction does not join the client's, it only shares its identifier.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Transactions;

namespace TransactionFlow
{
    public class TransactionFlowElement : BehaviorExtensionElement
    {
        public override Type BehaviorType { get { return typeof(TransactionFlowBehavior); } }

        protected override object CreateBehavior() { return new TransactionFlowBehavior(); }
    }

    public class TransactionFlowBehavior : IEndpointBehavior, IClientMessageInspector, IErrorHandler
    {
        const string HeaderName = "TransactionId", HeaderNamespace = "urn:transaction-flow-stub";

        static readonly Dictionary<string, CommittableTransaction> transactions = new Dictionary<string, CommittableTransaction>();

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection parameters) { }

        public void Validate(ServiceEndpoint endpoint) { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(this);
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            if (Transaction.Current != null)
                request.Headers.Add(MessageHeader.CreateHeader(HeaderName, HeaderNamespace,
                    Transaction.Current.TransactionInformation.LocalIdentifier));
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState) { }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(this);
            foreach (DispatchOperation operation in endpointDispatcher.DispatchRuntime.Operations)
            {
                OperationDescription description = endpoint.Contract.Operations.Find(operation.Name);
                operation.Invoker = new TransactionInvoker(operation.Invoker,
                    description.Behaviors.Find<OperationBehaviorAttribute>(), description.Behaviors.Find<TransactionFlowAttribute>());
            }
        }

        // Mono sends its own text for a fault unless an error handler provides one; it cannot write
        // a fault code without a name, so the refusal below names its code.
        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            FaultException refusal = error as FaultException;
            if (refusal != null)
                fault = Message.CreateMessage(version, refusal.CreateMessageFault(), refusal.Action);
        }

        public bool HandleError(Exception error) { return false; }

        class TransactionInvoker : IOperationInvoker
        {
            readonly IOperationInvoker inner;
            readonly OperationBehaviorAttribute behavior;
            readonly TransactionFlowAttribute flow;

            public TransactionInvoker(IOperationInvoker inner, OperationBehaviorAttribute behavior, TransactionFlowAttribute flow)
            {
                this.inner = inner;
                this.behavior = behavior;
                this.flow = flow;
            }

            public bool IsSynchronous { get { return true; } }

            public object[] AllocateInputs() { return inner.AllocateInputs(); }

            public object Invoke(object instance, object[] inputs, out object[] outputs)
            {
                MessageHeaders headers = OperationContext.Current.IncomingMessageHeaders;
                int index = headers.FindHeader(HeaderName, HeaderNamespace);
                // Mono sends a fault only for a TargetInvocationException, as its InnerException.
                if (index < 0 && flow != null && flow.Transactions == TransactionFlowOption.Mandatory)
                    throw new TargetInvocationException(new FaultException(
                        "Transaction gereklidir: bu operasyon TransactionFlowOption.Mandatory ile işaretlenmiştir", new FaultCode("Sender")));
                if (index < 0 || behavior == null || !behavior.TransactionScopeRequired)
                    return inner.Invoke(instance, inputs, out outputs);

                string id = headers.GetHeader<string>(index);
                CommittableTransaction transaction;
                lock (transactions)
                    if (!transactions.TryGetValue(id, out transaction))
                        transactions[id] = transaction = new CommittableTransaction();
                object result;
                try
                {
                    using (TransactionScope scope = new TransactionScope(transaction))
                    {
                        result = inner.Invoke(instance, inputs, out outputs);
                        scope.Complete();
                    }
                }
                catch
                {
                    Forget(id); // the scope, left without Complete, has rolled the transaction back
                    throw;
                }
                if (behavior.TransactionAutoComplete)
                {
                    Forget(id);
                    transaction.Commit();
                }
                return result;
            }

            static void Forget(string id)
            {
                lock (transactions)
                    transactions.Remove(id);
            }

            public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
            {
                throw new NotSupportedException();
            }

            public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
            {
                throw new NotSupportedException();
            }
        }
    }
}
