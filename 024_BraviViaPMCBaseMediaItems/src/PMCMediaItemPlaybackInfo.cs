using BraviVia.OOF;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.MediaItems
{
}
