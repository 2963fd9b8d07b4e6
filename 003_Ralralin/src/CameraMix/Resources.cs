using CameraMix.Runtime;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
namespace CameraMix
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("t6FBofJ5XRptVMvqP3.lLGjvuvg3BSseBO0tL", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return resourceCulture;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				resourceCulture = value;
			}
		}

		internal static Bitmap Copy
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (Bitmap)ResourceManager.GetObject(StringTable.Get(3386), resourceCulture);
			}
		}

		internal static Bitmap SoundOn
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (Bitmap)ResourceManager.GetObject(StringTable.Get(4134), resourceCulture);
			}
		}

		internal static Bitmap Measure
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (Bitmap)ResourceManager.GetObject(StringTable.Get(19616), resourceCulture);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Bitmap Image18556()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18556), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image18576()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18576), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image18600()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18600), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image18616()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18616), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced), SpecialName]
		internal static Bitmap Image18632()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18632), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Icon Icon18644()
		{
			return (Icon)ResourceManager.GetObject(StringTable.Get(18644), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced), SpecialName]
		internal static Bitmap Image18654()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18654), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image18674()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18674), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced), SpecialName]
		internal static Bitmap Image18696()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18696), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image18716()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18716), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image18736()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18736), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced), SpecialName]
		internal static Bitmap Image18764()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18764), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced), SpecialName]
		internal static Bitmap Image18786()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18786), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image18806()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18806), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced), SpecialName]
		internal static Bitmap Image18832()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18832), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image18856()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18856), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image18888()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18888), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Bitmap Image18900()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18900), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Icon Icon18920()
		{
			return (Icon)ResourceManager.GetObject(StringTable.Get(18920), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced), SpecialName]
		internal static Bitmap Image18934()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18934), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image18950()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18950), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image18974()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(18974), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19000()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19000), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19010()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19010), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19040()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19040), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19062()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19062), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19074()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19074), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19100()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19100), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19118()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19118), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19138()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19138), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19164()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19164), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19196()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19196), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19218()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19218), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19232()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19232), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19246()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19246), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19262()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19262), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19278()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19278), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19294()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19294), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19314()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19314), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19334()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19334), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced), SpecialName]
		internal static Bitmap Image19366()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19366), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19384()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19384), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19402()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19402), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Bitmap Image19422()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19422), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19446()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19446), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Bitmap Image19470()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19470), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19482()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19482), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19518()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19518), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19532()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19532), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19544()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19544), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19568()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19568), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19578()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19578), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19598()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19598), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19634()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19634), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19658()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19658), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19682()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19682), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19706()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19706), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19728()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19728), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19750()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19750), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19768()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19768), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19796()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19796), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19808()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19808), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Bitmap Image19836()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19836), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Bitmap Image19862()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19862), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19884()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19884), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19898()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19898), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image19914()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19914), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image19926()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19926), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Bitmap Image19946()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19946), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Bitmap Image19962()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19962), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced), SpecialName]
		internal static Bitmap Image19990()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(19990), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20018()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20018), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced), SpecialName]
		internal static Bitmap Image20030()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20030), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20050()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20050), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20064()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20064), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Bitmap Image20088()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20088), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20104()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20104), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20116()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20116), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20134()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20134), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20156()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20156), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20172()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20172), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20190()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20190), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Bitmap Image20212()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20212), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20230()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20230), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20242()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20242), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Bitmap Image20256()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20256), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20274()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20274), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20298()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20298), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20328()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20328), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20356()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20356), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20400()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20400), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20442()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20442), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20472()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20472), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20502()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20502), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Bitmap Image20524()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20524), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20544()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20544), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced), SpecialName]
		internal static Bitmap Image20568()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20568), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Bitmap Image20590()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20590), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20602()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20602), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20626()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20626), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20648()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20648), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal static Bitmap Image20670()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20670), resourceCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20684()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20684), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced), SpecialName]
		internal static Bitmap Image20698()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20698), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20728()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20728), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20740()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20740), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20752()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20752), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20784()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20784), resourceCulture);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining), EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20802()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20802), resourceCulture);
		}

		[SpecialName, EditorBrowsable(EditorBrowsableState.Advanced), MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap Image20828()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20828), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName, EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static Bitmap Image20862()
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.Get(20862), resourceCulture);
		}
	}
}
