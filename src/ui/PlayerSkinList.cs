using com.torrino.device;
using com.torrino.utilities;
using com.torrino.drawing;
using System.Web.UI;

namespace com.torrino.ui
{
}
