using System;

namespace Telbebex.Framework.RTDServer
{
    class CellData
    {
        public int TopicID { get; set; }
        public Array Parameters { get; set; }

        public CellData()
        {
            this.TopicID = -1;
            Parameters = null;
        }
    }
}
