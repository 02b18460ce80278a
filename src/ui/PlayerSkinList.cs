using com.torrino.device;
using com.torrino.utilities;
using com.torrino.logger;
using com.torrino.versioning;
using com.torrino.model;
using com.torrino.drawing;
using System.Web.UI;
using com.torrino.security;

namespace com.torrino.ui
{
}
