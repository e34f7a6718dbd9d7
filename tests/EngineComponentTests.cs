/*
 * Checks that the engine's rendering and UI component wrappers keep the values a script writes to
 * them. Each test starts a fresh World, creates entities, adds components, sets properties and
 * reads them back. The rendering test also steps the world to move a flipbook along. The UI test
 * attaches the Recorder script from the lifecycle tests, so it can check that a click calls script
 * methods with their stored arguments.
 */
using MercuryEngine;
using MercuryHost;
using Xunit;
using Assert = Xunit.Assert;

public class EngineComponentTests
{
    [Fact]
    public void RenderingComponentsKeepWhatScriptsSet()
    {
        // Entity.Create and AddComponent take no world argument and act on the world started here,
        // so this call has to come first.
        World world = World.Start(null, new[] { "Default" });
        Entity e = Entity.Create("Renderer");
        CameraComponent camera = e.AddComponent<CameraComponent>();
        camera.ProjectionType = CameraProjectionType.Orthographic;
        camera.OrthographicSize = 10f;
        Assert.Equal((CameraProjectionType.Orthographic, 10f), (camera.ProjectionType, camera.OrthographicSize));

        SpriteComponent sprite = e.AddComponent<SpriteComponent>();
        sprite.Color = new Color(1f, 0.5f, 0f, 1f);
        sprite.UVRect = new Vector4(0f, 0f, 0.5f, 1f);
        sprite.SetTexture(new Texture(77));
        Assert.Equal((0.5f, 0.5f, 77UL), (sprite.Color.G, sprite.UVRect.Z, sprite.Texture));

        SpriteAnimationComponent flipbook = e.AddComponent<SpriteAnimationComponent>();
        (flipbook.Columns, flipbook.Rows, flipbook.FPS) = (4, 3, 8f);
        // Duration is the cell count divided by the frame rate: 4 columns times 3 rows gives 12
        // frames, and 12 / 8 fps gives 1.5 seconds.
        Assert.Equal(1.5f, flipbook.Duration);
        flipbook.Playing = true;
        // Thirty steps are expected to leave Time at 0.5, which is a sixtieth of a second per step
        // and still under the 1.5 s duration, so no wrap is involved. The precision of 3 decimals
        // absorbs float drift from summing frame times.
        world.Step(30);
        Assert.Equal(0.5f, flipbook.Time, 3);
        flipbook.Restart();
        Assert.Equal(0f, flipbook.Time);

        CircleComponent circle = e.AddComponent<CircleComponent>();
        circle.Thickness = 0.25f;
        Assert.Equal(0.25f, circle.Thickness);

        LineRendererComponent line = e.AddComponent<LineRendererComponent>();
        line.SetPositions(new[] { new Vector3(), Vector3.Up, Vector3.Right });
        // SetPosition overwrites one entry of the array set above. The count stays 3 and only
        // index 1 moves, from Up to (0, 2, 0).
        line.SetPosition(1, new Vector3(0f, 2f, 0f));
        // Width is read back below as StartWidth, while EndWidth keeps its own value.
        line.Width = 0.5f;
        line.EndWidth = 0.1f;
        Assert.Equal(3, line.PositionCount);
        Assert.Equal(2f, line.GetPositions()[1].Y);
        Assert.Equal((0.5f, 0.1f), (line.StartWidth, line.EndWidth));

        TextComponent text = e.AddComponent<TextComponent>();
        text.Text = "Hi";
        text.Anchor = TextAnchor.LowerRight;
        Assert.Equal(("Hi", TextAnchor.LowerRight), (text.Text, text.Anchor));

        TilemapComponent map = e.AddComponent<TilemapComponent>();
        // An empty cell reads as -1, so 0 is a real tile index: setting tile 0 makes HasTile true,
        // and Clear empties the cell again.
        Assert.Equal(-1, map.GetTile(2, 3));
        map.SetTile(2, 3, 0);
        Assert.True(map.HasTile(2, 3));
        map.Clear();
        Assert.False(map.HasTile(2, 3));

        PointLightComponent light = e.AddComponent<PointLightComponent>();
        light.Range = 4f;
        e.AddComponent<SpotLightComponent>().OuterAngle = 30f;
        e.AddComponent<DirectionalLightComponent>().Intensity = 2f;
        Assert.Equal(4f, light.Range);

        ParticleSystemComponent particles = e.AddComponent<ParticleSystemComponent>();
        particles.Play();
        particles.Emit(5);
        // Pause is expected to clear IsPlaying and set IsPaused while keeping the five emitted
        // particles; only Clear brings the count to zero.
        particles.Pause();
        Assert.Equal((false, true, 5), (particles.IsPlaying, particles.IsPaused, particles.ParticleCount));
        particles.Clear();
        Assert.Equal(0, particles.ParticleCount);

        AnimatorComponent animator = e.AddComponent<AnimatorComponent>();
        animator.SetFloat("Speed", 2f);
        animator.SetBool("Grounded", true);
        animator.Play("Run");
        // The state set by Play is read straight from the world's value store under the key
        // AnimatorComponent_State, not through the component.
        Assert.Equal((2f, true, "Run"), (animator.GetFloat("Speed"), animator.GetBool("Grounded"), world.GetValue<string>(e.ID, "AnimatorComponent_State")));
    }

    [Fact]
    public void UIComponentsKeepTheirStateAndButtonsCallListeners()
    {
        World world = World.Start(null, new[] { "Default" });
        Entity panel = Entity.Create("Panel");
        CanvasComponent canvas = panel.AddComponent<CanvasComponent>();
        canvas.RenderMode = CanvasRenderMode.WorldSpace;
        Assert.Equal(CanvasRenderMode.WorldSpace, canvas.RenderMode);
        RectTransformComponent rect = panel.AddComponent<RectTransformComponent>();
        rect.SizeDelta = new Vector2(100f, 50f);
        Assert.Equal(50f, rect.RectSize.Y);
        UIImageComponent image = panel.AddComponent<UIImageComponent>();
        image.FillAmount = 0.3f;
        Assert.Equal(0.3f, image.FillAmount);
        UITextComponent label = panel.AddComponent<UITextComponent>();
        label.Text = "Score";
        label.Anchor = TextAnchor.MiddleCenter;
        Assert.Equal(("Score", TextAnchor.MiddleCenter), (label.Text, label.Anchor));

        Entity target = Entity.Create("Target");
        // Recorder.Calls is a static list shared by all tests. It is cleared before adding the
        // script and again after Flush, which drops the "create" entry the new script logs,
        // leaving only the listener calls.
        Recorder.Calls.Clear();
        world.AddScript<Recorder>(target.ID);
        world.Flush();
        Recorder.Calls.Clear();
        UIButtonComponent button = panel.AddComponent<UIButtonComponent>();
        // Each listener names a method on the target's script, with an optional argument. One
        // click on the panel calls them in the order added: ping, count 4, hello there.
        button.AddListener(target, "Ping");
        button.AddListener(target, "Count", 4);
        button.AddListener(target, "Hello", "there");
        Assert.Equal(3, button.ListenerCount);
        world.Click(panel.ID);
        Assert.Equal(new[] { "ping", "count 4", "hello there" }, Recorder.Calls);
        button.ClearListeners();
        Assert.Equal(0, button.ListenerCount);

        UISliderComponent slider = panel.AddComponent<UISliderComponent>();
        (slider.MinValue, slider.MaxValue, slider.Value) = (10f, 30f, 0.25f);
        // Value is a 0..1 fraction mapped onto the range: 10 + 0.25 * (30 - 10) = 15.
        Assert.Equal(15f, slider.MappedValue);
        UIToggleComponent toggle = panel.AddComponent<UIToggleComponent>();
        toggle.IsOn = true;
        Assert.True(toggle.IsOn);
        UIDropdownComponent dropdown = panel.AddComponent<UIDropdownComponent>();
        dropdown.Options = new[] { "Low", "High" };
        Assert.Equal(new[] { "Low", "High" }, dropdown.Options);
        dropdown.Options = null;
        // Assigning null is expected to leave an empty list, not null.
        Assert.Empty(dropdown.Options);
        UIInputFieldComponent input = panel.AddComponent<UIInputFieldComponent>();
        input.Text = "name";
        Assert.Equal("name", input.Text);
        UIInteractableComponent interactable = panel.AddComponent<UIInteractableComponent>();
        interactable.PressedColor = new Color(0f, 0f, 1f, 1f);
        interactable.NormalColor = new Color(1f, 1f, 1f, 1f);
        // HighlightedColor was never set, so it is expected to read alpha 0; setting the other two
        // colours does not fill it in.
        Assert.Equal((1f, 0f), (interactable.PressedColor.B, interactable.HighlightedColor.A));
        UILayoutGroupComponent layout = panel.AddComponent<UILayoutGroupComponent>();
        layout.ChildAlignment = UIChildAlignment.LowerCenter;
        layout.CellSize = new Vector2(8f, 9f);
        Assert.Equal((UIChildAlignment.LowerCenter, 9f), (layout.ChildAlignment, layout.CellSize.Y));
        UILayoutElementComponent element = panel.AddComponent<UILayoutElementComponent>();
        element.PreferredWidth = 40f;
        Assert.Equal(40f, element.PreferredWidth);
        UIContentSizeFitterComponent fitter = panel.AddComponent<UIContentSizeFitterComponent>();
        fitter.VerticalFit = UIFitMode.PreferredSize;
        Assert.Equal(UIFitMode.PreferredSize, fitter.VerticalFit);
        UIScrollRectComponent scroll = panel.AddComponent<UIScrollRectComponent>();
        scroll.Content = target;
        Assert.Equal(target, scroll.Content);
        scroll.Content = null;
        Assert.Null(scroll.Content);
        UIScrollbarComponent bar = panel.AddComponent<UIScrollbarComponent>();
        bar.Value = 0.75f;
        Assert.Equal(0.75f, bar.Value);
        UIRectMask2DComponent mask = panel.AddComponent<UIRectMask2DComponent>();
        mask.PaddingTop = 3f;
        Assert.Equal(3f, mask.PaddingTop);
    }
}
