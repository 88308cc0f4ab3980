/*
 * Hosts a gRPC server that exposes the measurement and characteristic services on localhost port
 * 30060 without transport security. Each service wraps its backend and is wrapped by the shared
 * license interceptor. The server starts as soon as the object is built. Disposal and the
 * finalizer both stop it.
 */
using System;
using Grpc.Core;
using Grpc.Core.Interceptors;
using RaceCon.Api.MeasurementService;

namespace RaceCon.Api {
	public class ApiServer : IDisposable {
		private readonly Server Server;

		public ApiServer(ApiBackend backend) {
			var interceptor = new LicenseExceptionInterceptor();
			// The same interceptor instance is attached to both bound services, so license
			// failures map to one status on both.
			Server = new Server {
				Services = {
					MeasurementService.MeasurementService.BindService(new MeasurementServiceImpl(backend.MeasurementServiceBackend)).Intercept(interceptor),
					CharacteristicService.CharacteristicService.BindService(new CharacteristicService.CharacteristicServiceImpl(backend.CharacteristicsServiceBackend)).Intercept(interceptor)
				},
				Ports = { new ServerPort("localhost", 30060, ServerCredentials.Insecure) }
			};
			// Starts listening inside the constructor, so a port bind failure surfaces as a
			// constructor exception.
			Server.Start();
		}

		private void Dispose(bool disposing) {
			try {
				// Kill aborts in-flight calls rather than waiting for them, and any error from
				// stopping is ignored.
				Server.KillAsync().Wait();
			} catch {
				// swallow
			}
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~ApiServer() {
			Dispose(false);
		}
	}
}
