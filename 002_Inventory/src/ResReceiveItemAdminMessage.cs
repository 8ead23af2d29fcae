/*
 * Response body carrying the item list returned by the /receiveItemAdminMessage request.
 */
using System.Collections.Generic;

public class ResReceiveItemAdminMessage : ResBase
{
    public List<ItemData> itemList;
}
