/*
 * Turns any exception thrown by a service operation into a plain SOAP fault whose reason is the
 * exception text prefixed with "Exp:- ", and wires that conversion into the WCF dispatcher.
 * ErrorHandlerBehaviorAttribute can be placed on a service class or added as an endpoint behavior.
 * In either case it registers a new ErrorHandler on the relevant channel dispatchers. WCF then
 * calls ProvideFault to build the reply and HandleError afterwards. No state is shared, since
 * every dispatcher gets its own handler instance.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.ServiceModel;

namespace ISSManager
{

    public class ErrorHandler : IErrorHandler
    {
        #region Services Implementation


        /// <summary>
        /// Replaces whatever fault WCF prepared with one built only from the exception message. For
        /// example, an exception whose message is "Not found" reaches the client as a fault reading
        /// "Exp:- Not found". The empty action string gives the fault message no specific action.
        /// </summary>
        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            FaultException faultEx ;
            faultEx = new FaultException("Exp:- " + error.Message);

            MessageFault msgFault = faultEx.CreateMessageFault();
            fault = Message.CreateMessage(version, msgFault, "");
            
        }

        /// <summary>
        /// Returning false tells WCF the error was not handled here, so its default handling of the
        /// session and instance context still applies.
        /// </summary>
        public bool HandleError(Exception error)
        {
            return false;
        }
        #endregion
    }
    /// <summary>
    /// Service and endpoint behavior that injects the error-handler into the WCF runtime.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ErrorHandlerBehaviorAttribute : Attribute, System.ServiceModel.Description.IEndpointBehavior,
        System.ServiceModel.Description.IServiceBehavior
    {

        public void Validate(System.ServiceModel.Description.ServiceEndpoint endpoint)
        {
        }

        public void AddBindingParameters(System.ServiceModel.Description.ServiceEndpoint endpoint,
            System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(System.ServiceModel.Description.ServiceEndpoint endpoint,
            System.ServiceModel.Dispatcher.EndpointDispatcher endpointDispatcher)
        {
            // As an endpoint behavior, the handler goes only on that endpoint's channel
            // dispatcher. The service-level method below instead covers every channel dispatcher
            // of the host.
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(new ErrorHandler());
        }

        public void ApplyClientBehavior(System.ServiceModel.Description.ServiceEndpoint endpoint,
            System.ServiceModel.Dispatcher.ClientRuntime clientRuntime)
        {
        }

        public void Validate(System.ServiceModel.Description.ServiceDescription serviceDescription,
            System.ServiceModel.ServiceHostBase serviceHostBase)
        {
        }

        public void AddBindingParameters(System.ServiceModel.Description.ServiceDescription serviceDescription,
            System.ServiceModel.ServiceHostBase serviceHostBase,
            System.Collections.ObjectModel.Collection<System.ServiceModel.Description.ServiceEndpoint> endpoints,
            System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(System.ServiceModel.Description.ServiceDescription serviceDescription,
            System.ServiceModel.ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
            {
                dispatcher.ErrorHandlers.Add(new ErrorHandler());
            }
        }

    }
}
