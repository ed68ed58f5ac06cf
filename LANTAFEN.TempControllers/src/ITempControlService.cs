namespace LANTAFEN.TempControllers
{
    /// <summary>
    /// The link to one heat source: connects over its comm client, then reads it in the background
    /// while started. TempControlServiceManager drives it.
    /// </summary>
    public interface ITempControlService
    {
        ITempController Controller { get; }

        /// <summary>
        /// Opens the comm client and checks that the source answers; null on success.
        /// </summary>
        ServiceError Connect();
        /// <summary>
        /// Starts the background reading; null on success.
        /// </summary>
        ServiceError Start();
        /// <summary>
        /// Stops reading and closes the comm client.
        /// </summary>
        void Stop();
    }
}
