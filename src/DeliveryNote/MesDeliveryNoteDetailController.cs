/*
 * Declares an empty controller with no route and no actions.
 */
using Microsoft.AspNetCore.Mvc;

namespace MESApplication.Controllers.DeliveryNote
{
    public class MesDeliveryNoteDetailController : ControllerBase
    {
    }
}
