/*
 * Base classes for requests that send an LZ4-compressed MessagePack payload and receive a typed
 * reply. They act as the awaiter that PhotonService calls back with the reply, an error code or a
 * timeout.
 */
using System;
using Core.Network.Delegate;
using GameCommonLibrary.DataProtocolCode;
using MessagePack;

namespace Core.Network
{
    public abstract class RequestBase<TResponseData> : IRequest, IResponseAwaiter
    {
        private readonly Action<TResponseData> _responseCallback;
        public abstract OperationCode RequestCode { get; }
        
        public RequestBase(Action<TResponseData> responseCallback)
        {
            _responseCallback = responseCallback;
        }

        public ErrorCallback ErrorCallback { get; set; }
        public Action TimeoutCallback { get; set; }
        
        void IResponseAwaiter.OnResponse(byte[] serverData)
        {
            // A reply with no data is reported as ServerDataEmpty through the error callback
            // instead of being deserialized.
            if (serverData == null)
            {
                if (ErrorCallback != null) 
                    ErrorCallback(ErrorCode.ServerDataEmpty, "Server data buffer is empty");
                return;
            }
            
            var responseData = LZ4MessagePackSerializer.Deserialize<TResponseData>(serverData);
            _responseCallback?.Invoke(responseData);
        }

        void IResponseAwaiter.ResponseTimeout()
        {
            TimeoutCallback?.Invoke();
        }

        void IResponseAwaiter.ReturnErrorCode(ErrorCode errorCode, string errorMessage)
        {
            if (ErrorCallback != null) ErrorCallback(errorCode, errorMessage);
        }

        public virtual byte[] SerializeData()
        {
            // Requests without a payload send null as their client data.
            return null;
        }
    }

    public abstract class RequestBase<TRequestData, TResponseData> : RequestBase<TResponseData>
    {
        private readonly TRequestData _data;

        protected RequestBase(TRequestData data, Action<TResponseData> responseCallback) : base(responseCallback)
        {
            _data = data;
        }

        public override byte[] SerializeData()
        {
            // Serialization happens when the service sends the request, not at construction.
            return LZ4MessagePackSerializer.Serialize(_data);
        }
    }
}
