/*
 * Holds one item's title, category and per-category order number while migration copies items into
 * the order table.
 */
namespace CalraDex.Utils
{
    class MyDataStructure
    {
        public string title { get; set; }
        public string category { get; set; }
        public int orderId { get; set; }

        public MyDataStructure()
        {

        }
    }
}
