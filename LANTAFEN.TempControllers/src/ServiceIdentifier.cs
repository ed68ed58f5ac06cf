using LANTAFEN.TempControllers.DataAccess;
using LANTAFEN.TempControllers.Services;
using SelreFen.Comm.Core;

namespace LANTAFEN.TempControllers
{
    /// <summary>
    /// Names the service a heat source speaks, by its URN, and holds the stub that creates it.
    /// </summary>
    public class ServiceIdentifier
    {
        /// <summary>
        /// The services this program speaks.
        /// </summary>
        private static readonly ServiceIdentifier[] known = new ServiceIdentifier[]
        {
            new ServiceIdentifier(AsciiServiceStub.URN, "ASCII", new AsciiServiceStub()),
        };

        public string URN { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// Null when this program speaks no service of this URN.
        /// </summary>
        public ServiceStub ServiceStub { get; private set; }

        private ServiceIdentifier(string urn, string name, ServiceStub stub)
        {
            URN = urn;
            Name = name;
            ServiceStub = stub;
        }

        /// <summary>
        /// The identifier of a URN; an unknown URN gets one without a stub.
        /// </summary>
        public static ServiceIdentifier Find(string urn)
        {
            foreach (ServiceIdentifier id in known)
            {
                if (id.URN == urn) return id;
            }
            return new ServiceIdentifier(urn, urn, null);
        }
    }

    /// <summary>
    /// Creates the service of one kind of heat source over a comm client.
    /// </summary>
    public abstract class ServiceStub
    {
        public abstract ITempControlService CreateService(ControllerInfo info, IComm comm, ConnectionSetting setting);
    }
}
