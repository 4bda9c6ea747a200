namespace TALRETRA.Guardian.Droid {
    
    
    public partial class Resource {
        
        public partial class Drawable {
            
            public const int ic_notification = 2131165184;
            
            public const int icon = 2131165185;
            
            public const int warning_sm = 2131165186;
            
            static Drawable() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Drawable() {
            }
        }
    }
}
