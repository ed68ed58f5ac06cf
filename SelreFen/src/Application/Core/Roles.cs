using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Who asks for an action such as a factory restore; ADMIN and Administrator are one role.
    /// </summary>
    public enum Roles
    {
        User = 0,
        ADMIN = 1,
        Administrator = ADMIN
    }
}
