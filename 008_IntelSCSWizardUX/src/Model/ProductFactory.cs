/*
 * Lazily creates one shared holder per product type T, which builds a single T through its
 * parameterless constructor and exposes it as IProduct. Installer uses double-checked locking, so
 * concurrent first callers still end up with the same instance.
 */
namespace Intel.SCS.WizardUX.Model
{
	public class ProductFactory<T> where T : IProduct, new()
	{
		#region Members

		internal IProduct _product;
		private static ProductFactory<T> _installer;		
		private static object singletonLock = new object();

        #endregion Members

        #region Constructors

        private ProductFactory()
        {
            _product = new T();
        }

        #endregion Constructors

        #region Properties

        public static ProductFactory<T> Installer
		{
			get
			{
				if (_installer == null)
				{
					lock (singletonLock)
					{
						if (_installer == null)
						{
							_installer = new ProductFactory<T>();							
						}
					}
				}

				return _installer;
			}
        }

        public IProduct Product
		{
			get
			{
				return _product;
			}
		}

		#endregion Properties
	}
}
