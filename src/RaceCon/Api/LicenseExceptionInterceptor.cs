/*
 * Turns a LicenseException thrown by a gRPC handler into an RpcException with PermissionDenied
 * status, carrying the exception's message. Only unary and server-streaming handlers are
 * overridden. Client-streaming and duplex calls pass through the base Interceptor unchanged. Any
 * other exception propagates as it is.
 */
using System.Threading.Tasks;
using System;
using System.ComponentModel;
using Grpc.Core;
using Grpc.Core.Interceptors;

namespace RaceCon.Api {
	public class LicenseExceptionInterceptor : Interceptor {
		public override async Task<TResponse> UnaryServerHandler<TRequest, TResponse>(
			TRequest request,
			ServerCallContext context,
			UnaryServerMethod<TRequest, TResponse> continuation) {
			try {
				// Awaiting inside the try is what lets an exception from an asynchronous handler
				// be caught here, not just a synchronous throw.
				return await continuation(request, context);
			} catch (LicenseException e) {
				throw CreateRpcException(e);
			}
		}

		public override async Task ServerStreamingServerHandler<TRequest, TResponse>(
			TRequest request,
			IServerStreamWriter<TResponse> responseStream,
			ServerCallContext context,
			ServerStreamingServerMethod<TRequest, TResponse> continuation) {
			try {
				await continuation(request, responseStream, context);
			} catch (LicenseException e) {
				throw CreateRpcException(e);
			}
		}

		/// <summary>
		/// Status detail is the raw exception message, which is sent to the client as is.
		/// </summary>
		private static RpcException CreateRpcException(LicenseException exception) {
			return new RpcException(new Status(StatusCode.PermissionDenied, exception.Message));
		}
	}
}
