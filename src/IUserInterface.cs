/*
 * Declares user queries and switches: finding user one, listing users, active status per index,
 * the number of active local users, a change flag, and the order, updating and menu flags.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace adrift
{
    public interface IUserInterface
    {
        bool FindUserOne();
        List<User> GetUsers();
        bool GetUserActiveStatus(int UserIndex);
        int GetNoActiveLocalUsers();
        bool GetUserChange();
        void ResetCanGiveOrders(bool CanGiveOrders);
        void ChangeIsUpdating(bool IsUpdating);
        void ChangeIsInMenu(bool IsInMenu);
    }
}
