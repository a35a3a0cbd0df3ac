/*
 * Builds the terms-and-conditions screen in code: a logo, a scrolling list of Thai term sections,
 * and accept and reject buttons. The buttons bind to `AcceptCommand` and `NotAcceptCommand`, and a
 * dimmed loading overlay binds to `IsLoading`. All bindings resolve against the page's
 * `BindingContext`, which the view-model constructor sets. The callback handler clears the loading
 * flag and then opens the home page.
 */
using System;
using NorlaTro.Helpers;
using NorlaTro.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermAndConditionPage : GradientContentPage
    {
        /// <summary>
        /// Shared by the static label factories, so headers and body text keep the same colours
        /// across every section.
        /// </summary>
        private static readonly Color HeaderTextColor = Color.FromHex("#2C3E50");
        private static readonly Color BodyTextColor = Color.FromHex("#B0B0B0");

        private GradientButton BtnAccept;
        private GradientButton BtnNotAccept;
        private StackLayout LoadingStack;
        private ActivityIndicator LoadingIndicator;
        private Label LoadingLabel;

        public TermAndConditionPage()
        {
            InitializeComponent();
        }

        public TermAndConditionPage(BaseViewModel page) : this()
        {
            // The `Page` property receives the view model passed in by the caller.
            BindingContext = new TermAndConditionViewModel { Page = page };
        }

        private void HttpService_OnCallback(object sender, EventArgs e)
        {
            // Both the flag change and the navigation run inside one main-thread call. The cast
            // throws if `BindingContext` is not a `BaseViewModel`.
            Device.InvokeOnMainThreadAsync(async () =>
            {
                ((BaseViewModel)BindingContext).IsLoading = false;
                await Navigation.PushAsync(new HomePage());
            });
        }

        /// <summary>
        /// The overlay is added to the `AbsoluteLayout` after the scroll view, so it is drawn on
        /// top. Both children use proportional bounds (0,0,1,1) to fill the page.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "เงื่อนไขและข้อตกลง";
            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
            StartColor = Color.White;
            EndColor = Color.FromHex("#99CCFF");

            var logoStack = new StackLayout
            {
                Margin = new Thickness(40, 20, 40, 0),
                HorizontalOptions = LayoutOptions.Center
            };
            logoStack.Children.Add(new Image
            {
                HeightRequest = 70,
                WidthRequest = 278,
                Source = "logo.png"
            });
            Grid.SetRow(logoStack, 0);

            var titleStack = new StackLayout
            {
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            titleStack.Children.Add(new Label
            {
                Text = "เงื่อนไขและข้อตกลง",
                TextColor = HeaderTextColor,
                FontSize = 15,
                TextDecorations = TextDecorations.Underline,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            });

            var termsStack = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(termsStack, 1);

            termsStack.Children.Add(titleStack);
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("     เงื่อนไขและข้อตกลงนี้ ถือว่าเป็นความเข้าใจตรงกันของทั้งสองฝ่ายระหว่าง บริษัท ตัวอย่าง จำกัด (ผู้บริหารระบบ) และทางสมาชิก (ผู้สมัครแอพพลิเคชั่น) ต้องยอมรับเงื่อนไขและจะมีผลทันทีหลังสมาชิกสมัครแอพพลิเคชั่น ทางบริษัทฯ ขอสงวนสิทธิ์ที่จะระงับการให้บริการ พร้อมเงื่อนไขการให้บริการและแนวปฏิบัติ ต่อไปนี้")));
            termsStack.Children.Add(CreateSection(LayoutOptions.FillAndExpand,
                CreateHeaderLabel("การเป็นสมาชิกของแพลตฟอร์มผู้ให้บริการ")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("     • คุณสมบัติพื้นฐานของสมาชิกต้องมีคุณสมบัติตามเกณฑ์ดังต่อไปนี้")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("          o เป็นพนักงานปัจจุบันของบริษัท")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("          o ต้องมีคุณสมบัติอื่นๆ ตามข้อกำหนดหรือเงื่อนไขที่บริษัทฯกำหนดไว้สำหรับการให้บริการ")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("     • การสมัครสมาชิก")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("          o สมาชิกสามารถลงทะเบียนด้วยรหัสพนักงาน เลขที่บัตรปรชาชน เบอร์โทรศัพท์ และข้อมูลอื่นๆ เพื่อเป็นการยืนยันตัวตน รวมถึงกำหนดรหัสผ่านต่างๆ ในการเข้าสู่แอพพลิเคชั่น")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("          o สมาชิกสามารถเปลี่ยนรหัสผ่าน รวมถึงแก้ไข เพิ่มเติมชื่อ นามสกุล และข้อมูลส่วนตัวอื่นๆได้ตามความเป็นจริง")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("          o สมาชิกต้องตรวจสอบข้อมูลส่วนตัวของตนเองที่ปรากฏผ่านระบบ หากปรากฏว่ามีข้อมูลใดที่ไม่ถูกต้อง สมาชิกต้องการทำแก้ไข หรือแจ้งให้บริษัทฯทราบโดยทันที")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("          o บริษัทฯมีดุลยพินิจเด็ดขาดแต่เพียงผู้เดียวในการรับเข้าเป็นสมาชิกหรือปฏิเสธการเป็นสมาชิก")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("          o ผู้ให้บริการจะจัดให้มีชื่อผู้ใช้และรหัสผ่านสำหรับการเข้าสู่ระบบ และยืนยันตัวตนของสมาชิก ทั้งนี้ สมาชิกตกลงว่า การระบุ/ป้อนหรือใส่ชื่อผู้ใช้และรหัสผ่านของสมาชิกดังกล่าวเข้าสู่ระบบ ให้ถือเป็นความลับเฉพาะบุคคล และไม่เปิดเผยให้แก่บุคคลอื่นรับทราบ ในกรณีที่มีบุคคลอื่นล่วงรู้ชื่อผู้ใช้และรหัสผ่านหรือมีเหตุอันควรสงสัยว่ามีบุคคลอื่นล่วงรู้ชื่อผู้ใช้และรหัสผ่านโดยไม่ชอบด้วยกฎหมาย สมาชิกจะต้องแจ้งให้ทางบริษัทฯทราบโดยทันที")));
            termsStack.Children.Add(CreateSection(LayoutOptions.FillAndExpand,
                CreateHeaderLabel("สิทธิของสมาชิก")));
            termsStack.Children.Add(CreateSection(LayoutOptions.FillAndExpand,
                CreateHeaderLabel("• สิทธิของพนักงาน")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("     o พนักงานสามารถมีสิทธิใช้บริการระบบตามสิทธิที่บริษัทฯกำหนด ซึ่งสิทธิดังกล่าวอาจรวมถึงแต่ไม่จำกัดเพียงสิทธิดังต่อไปนี้")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("          • การขออนุมัติต่างๆจากผู้มีสิทธิอนุมัติ ได้แก่ การเข้า – ออกงาน การลางาน การทำงานล่วงเวลา สิทธิประโยชน์ของพนักงาน หรือที่บริษัทฯจะกำหนดขึ้นในอนาคต")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("     o พนักงานมีสิทธิได้รับสิทธิตามเงื่อนไขสำหรับโครงการต่างๆที่บริษัทฯจัดตั้งขึ้น")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("          • โครงการซื้อสินค้าภายใน พนักงานจะได้รับวงเงินสำหรับการซื้อสินค้าล่วงหน้าตามระดับของตนเอง ไม่ติดเงินกู้ของบริษัทฯ และจะต้องมีอายุงานครบตั้งแต่ 1 ปีขึ้นไป"),
                CreateBodyLabel("          Work Level 1 = 1,000 บาท"),
                CreateBodyLabel("          Work Level 2 = 2,000 บาท"),
                CreateBodyLabel("          Work Level 3 = 3,000 บาท"),
                CreateBodyLabel("          Work Level 4 = 4,000 บาท"),
                CreateBodyLabel("          โดยพนักงานสามารถใช้สิทธิได้ตั้งแต่วันที่ 1-20 ของทุกเดือน นอกจากนี้พนักงานยังสามารถได้รับส่วนลด 5% สูงสุด 250 บาทต่อเดือน สำหรับทุกวิธีการชำระเงิน ยกเว้นสินค้าต้องห้าม, สินค้าควบคุม, บุหรี่, แอลกอฮอล์ เป็นต้น"),
                CreateBodyLabel("          พนักงานรับทราบ และยินยอมให้ทางบริษัทฯทำการหักยอดค่าใช้จ่ายตามวงเงินที่ได้ใช้ไปในแต่ละเดือนในวันเงินเดือนออกของเดือนนั้นๆ")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("     o พนักงานรับทราบว่า พนักงานไม่มีสิทธิในการใช้งานระบบเกินกว่าสิทธิที่พนักงานได้รับจากบริษัทฯ")));
            termsStack.Children.Add(CreateSection(LayoutOptions.FillAndExpand,
                CreateHeaderLabel("การสิ้นสมาชิกภาพ")));
            termsStack.Children.Add(CreateSection(LayoutOptions.FillAndExpand,
                CreateHeaderLabel("สมาชิกจะสิ้นสุดการเป็นสมาชิกในกรณีดังต่อไปนี้")));
            termsStack.Children.Add(CreateSection(LayoutOptions.StartAndExpand,
                CreateBodyLabel("     • สมาชิกพ้นสภาพจากการเป็นพนักงานไม่ว่ากรณีใดๆ ก็ตาม"),
                CreateBodyLabel("     • บริษัทฯอาจจะยกเลิกสมาชิก ได้ตลอดเวลาหากปรากฏเหตุการณ์ใดๆดังต่อไปนี"),
                CreateBodyLabel("          o สมาชิกละเมิดข้อกำหนดและเงื่อนไขนี้หรือละเมิดกฎระเบียบหรือข้อกำหนดใด ๆ ที่เกี่ยวข้องกับบริษัทฯ"),
                CreateBodyLabel("          o เมื่อบริษัทฯพบว่าข้อมูลที่เป็นสาระสำคัญที่ได้รับจากสมาชิก ผิดพลาดคลาดเคลื่อน ไม่ถูกต้อง หรือเป็นเท็จ"),
                CreateBodyLabel("          o สมาชิกใช้ข้อมูล หรือแอพพลิเคชั่นในทางที่ก่อให้เกิดหรืออาจก่อให้เกิดปัญหาในการเข้าถึงระบบ ติดขัดหรือเกิดความเสียหายในทางใดทางหนึ่ง หรือใช้เพื่อวัตถุประสงค์ในการฉ้อโกงหรือในการเชื่อมโยงกับความผิดทางอาญาหรือวัตถุประสงค์อื่นอันไม่ชอบด้วยกฎหมาย หรือเพื่อนำส่งเผยแพร่ใช้หรือนำกลับมาใช้ข้อมูลใดๆที่ผิดกฎหมายที่น่ารังเกียจที่ไม่เหมาะสมที่ทำให้เสื่อมเสียชื่อเสียงในทางลามกอนาจาร ข่มขู่ หมิ่นประมาทหรือละเมิดลิขสิทธิ์ สิทธิบัตร หรือเครื่องหมายการค้า หรือความเป็นส่วนตัวหรือละเมิดสิทธิอื่นใด หรือจะทำให้เกิดความเสียหายต่อบุคคลใด หรือทำความน่ารังเกียจ หรือการรณรงค์ทางการเมือง หรือการเชิญชวนในเชิงพาณิชย์อันมีลักษณะเป็นจดหมายลูกโซ่")));

            var agreementLabel = CreateHeaderLabel("สมาชิกได้อ่านและทำความเข้าใจข้อกำหนดและเงื่อนไขบริการโดยละเอียดก่อนเริ่มการใช้แอพพลิเคชัน เป็นที่เข้าใจเรียบร้อยแล้ว จึงตกลงโดยสมัครใจเข้าใช้บริการของบริษัทฯ หากผู้ใช้งานไม่ตกลงยอมรับข้อกำหนดและเงื่อนไขบริการ สมาชิกพึงออกจากแอพพลิเคชันนี้ทันที");
            agreementLabel.LineHeight = 1.5;
            termsStack.Children.Add(CreateSection(LayoutOptions.FillAndExpand, agreementLabel));

            BtnAccept = CreateChoiceButton("ยอมรับ", Color.FromHex("#32CB46"), "AcceptCommand");
            Grid.SetColumn(BtnAccept, 0);
            BtnNotAccept = CreateChoiceButton("ไม่ยอมรับ", Color.FromHex("#FE082D"), "NotAcceptCommand");
            Grid.SetColumn(BtnNotAccept, 1);

            var buttonGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            buttonGrid.Children.Add(BtnAccept);
            buttonGrid.Children.Add(BtnNotAccept);

            var buttonVisibilityStack = new StackLayout();
            buttonVisibilityStack.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            buttonVisibilityStack.Children.Add(buttonGrid);

            var buttonStack = new StackLayout
            {
                Margin = new Thickness(40, 10, 40, 20),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            buttonStack.Children.Add(buttonVisibilityStack);
            Grid.SetRow(buttonStack, 2);

            var contentGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 5,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            contentGrid.Children.Add(logoStack);
            contentGrid.Children.Add(termsStack);
            contentGrid.Children.Add(buttonStack);

            var scrollView = new ScrollView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Default,
                VerticalScrollBarVisibility = ScrollBarVisibility.Default,
                Content = contentGrid
            };
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));

            LoadingIndicator = new ActivityIndicator
            {
                Color = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Scale = Device.RuntimePlatform == Device.iOS ? 3d : Device.RuntimePlatform == Device.Android ? 2d : 0d
            };
            LoadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            Grid.SetRow(LoadingIndicator, 0);
            Grid.SetColumn(LoadingIndicator, 0);

            LoadingLabel = new Label
            {
                Text = "Loading...",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(LoadingLabel, 1);
            Grid.SetColumn(LoadingLabel, 0);

            var loadingGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            loadingGrid.Children.Add(LoadingIndicator);
            loadingGrid.Children.Add(LoadingLabel);

            LoadingStack = new StackLayout
            {
                Padding = new Thickness(12),
                BackgroundColor = Color.FromHex("#333333"),
                Opacity = 0.8
            };
            AbsoluteLayout.SetLayoutFlags(LoadingStack, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(LoadingStack, new Rectangle(0, 0, 1, 1));
            LoadingStack.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            LoadingStack.Children.Add(loadingGrid);

            var rootLayout = new AbsoluteLayout();
            rootLayout.Children.Add(scrollView);
            rootLayout.Children.Add(LoadingStack);

            Content = rootLayout;
        }

        /// <summary>
        /// Applies a 10-unit left and right margin to each section. If no children are passed, it
        /// returns an empty stack.
        /// </summary>
        private static StackLayout CreateSection(LayoutOptions verticalOptions, params View[] children)
        {
            var section = new StackLayout
            {
                Margin = new Thickness(10, 0, 10, 0),
                VerticalOptions = verticalOptions,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            foreach (var child in children)
            {
                section.Children.Add(child);
            }
            return section;
        }

        private static Label CreateHeaderLabel(string text)
        {
            return new Label
            {
                Text = text,
                TextColor = HeaderTextColor,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
        }

        private static Label CreateBodyLabel(string text)
        {
            return new Label
            {
                LineHeight = 1.5,
                Text = text,
                TextColor = BodyTextColor,
                FontSize = 13,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start
            };
        }

        private static GradientButton CreateChoiceButton(string text, Color backgroundColor, string commandPath)
        {
            var button = new GradientButton
            {
                Text = text,
                BackgroundColor = backgroundColor,
                TextColor = Color.White,
                CornerRadius = 10,
                HeightRequest = 40,
                WidthRequest = 150,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The command path is looked up on the `BindingContext`, so a wrong name leaves the
            // button without a command.
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }
    }
}
