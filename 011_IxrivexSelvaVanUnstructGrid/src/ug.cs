/*
 * Declares an empty public class named ug with no members.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {
public
class ug {

}

}
