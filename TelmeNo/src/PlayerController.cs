using MercuryEngine;

namespace TelmeNo
{
    /// <summary>
    /// Platformer character controller. Attach to the character root; the Rigidbody is
    /// looked up at creation.
    /// </summary>
    public class PlayerController : Entity
    {
        public enum AimDirection { Up, Forward, Down }

        public static PlayerController Instance;

        private static readonly int GroundMask = LayerMask.GetMask(new[] { "Ground" });
        private static readonly int WallMask = LayerMask.GetMask(new[] { "Wall" });
        private static readonly int BlockingMask = LayerMask.GetMask(new[] { "Ground", "Wall", "Default" });

        public float terminalVelocity = 5f;
        public float knockbackForce = 500f;
        /// <summary>Horizontal speed while running, units per second.</summary>
        public float HorizontalMovePerSec = 2f;
        /// <summary>Jump launch speed.</summary>
        public float JumpVelocity = 10f;
        public float DoubleJumpVelocity = 5f;
        /// <summary>Double-jump only registers below this rising speed.</summary>
        public float doubleJumpMinVelocity = 0.5f;
        /// <summary>Horizontal velocity gained when jumping off a wall.</summary>
        public float xJumpVelocity = 2f;
        public float wallOffset = 0.15f;
        public float wallX = 0f;
        public float wallY = 0f;
        public float wallDistance = 0.5f;
        public float castOffset = 0.3f;
        public float castDistance = 1.2f;
        public float fallMultiplier = 2.5f;
        public float lowJumpMultiplier = 2f;
        public float knockbackTime = 0.5f;
        public float BombCooldownTime = 5f;
        public float GunCooldownTime = 1.25f;

        public bool leftWall;
        public bool rightWall;

        // True when dead, or while the tower sequence owns the player.
        public bool isDead;
        /// <summary>
        /// In OnCreate this is replaced by GameState.PlayerHitPoints, so health carries over from
        /// one scene to the next.
        /// </summary>
        public int hitPoints = GameState.MaxHitPoints;

        /// <summary>The player's bullet -- LaunchProjectile instantiates it.</summary>
        public Prefab BulletProjectilePrefab;
        public Prefab BombPrefab;

        private Rigidbody2DComponent _body;
        private SpriteAnimator _animator;
        private float _gunCooldown = 1.5f;

        // Gun points, found among the direct children by name.
        private Entity _gunRight;
        private Entity _gunRightUp;
        private Entity _gunRightDown;
        private Entity _gunLeft;
        private Entity _gunLeftUp;
        private Entity _gunLeftDown;
        private Entity _gunUp;
        private AimDirection _aim;

        // Frame state
        private bool _wallGrab;
        private bool _disableRightTilGrounded;
        private bool _disableLeftTilGrounded;
        private bool _disableJumpTilGrounded;
        private bool _isGrounded;
        /// <summary>Held state of the jump key, read at the start of OnUpdate.</summary>
        private bool _jumpKeyDown;
        /// <summary>Jump input for this frame.</summary>
        private bool _jumpPressed;
        private bool _stopLeft;
        private bool _stopRight;
        private bool _lastMoveLeft;
        private bool _inKnockback;
        private bool _frozen;

        /// <summary>
        /// Stops simulation -- zeroes velocity and gravity while held.
        /// </summary>
        public void SetFrozen(bool frozen)
        {
            _frozen = frozen;
        }
        private bool _doJump;
        private bool _doDoubleJump;
        private float _knockbackRemaining;
        private float _gravityMultiplier = 1f;
        private float _bombCooldown;

        private float _xMove;
        private float _yMove;

        // --- Public read-back used by external controllers ---

        private Vector2 _impactVelocity;
        /// <summary>Velocity captured at the last landing/impact frame (pre-clamp).</summary>
        public Vector2 ImpactVelocity => _impactVelocity;

        public override void OnCreate()
        {
            Instance = this;
            hitPoints = GameState.PlayerHitPoints;
            _body = GetComponent<Rigidbody2DComponent>();
            // The body's starting gravity scale is kept, so it can be restored after freezes and
            // wall grabs set it to zero.
            if (_body != null) _gravityMultiplier = _body.GravityScale;
        }

        private BoxCollider2DComponent _box;

        public override void OnStart()
        {
            _animator = As<SpriteAnimator>();
            _box = GetComponent<BoxCollider2DComponent>();

            _gunRight = FindChild("GunPointRight");
            _gunRightUp = FindChild("GunPointRightUp");
            _gunRightDown = FindChild("GunPointRightDown");
            _gunLeft = FindChild("GunPointLeft");
            _gunLeftUp = FindChild("GunPointLeftUp");
            _gunLeftDown = FindChild("GunPointLeftDown");
            _gunUp = FindChild("GunPointUp");

            // A scene transition queues the player's spawn point in GameState.
            bool haveSpawn = GameState.TakeSpawn(out Vector2 spawn);
            if (!haveSpawn)
            {
                // No transition queued -- use the level's default spawn, when it is set.
                LevelController cur = LevelController.Instance;
                // A default of exactly (0, 0) counts as unset, so the origin can't be used as a
                // default spawn.
                if (cur != null && (cur.DefaultSpawnX != 0f || cur.DefaultSpawnY != 0f))
                {
                    spawn = new Vector2(cur.DefaultSpawnX, cur.DefaultSpawnY);
                    haveSpawn = true;
                }
            }
            if (haveSpawn)
            {
                // With a body, its position is set directly. Without one, only X and Y of the
                // transform change and Z is kept.
                if (_body != null)
                    _body.Position = spawn;
                else
                    Translation = new Vector3(spawn.X, spawn.Y, Translation.Z);
            }
        }

        /// <summary>
        /// Searches only the direct children, one level deep.
        /// </summary>
        private Entity FindChild(string name)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                Entity child = GetChild(i);
                if (child != null && child.Name == name)
                    return child;
            }
            return null;
        }

        public void HideSprite()
        {
            Entity sprite = FindChild("Sprite");
            if (sprite != null)
                sprite.SetActive(false);
        }

        /// <summary>
        /// Start the door/tower level-end sequence: play the falling animation, fix the
        /// body's rotation, make the collider trigger-only and stop horizontal motion.
        /// </summary>
        public void StartTower()
        {
            // isDead stops OnUpdate and OnFixedUpdate, so the tower sequence has full control of
            // the player.
            isDead = true;
            _xMove = 0f;
            _animator?.SetAnimation("FallRight");
            _isGrounded = false;
            if (_body != null) _body.FixedRotation = true;
            var box = GetComponent<BoxCollider2DComponent>();
            if (box != null) box.IsTrigger = true;
        }

        public void EndTower()
        {
            isDead = false;
            var box = GetComponent<BoxCollider2DComponent>();
            if (box != null) box.IsTrigger = false;
            _isGrounded = true;
        }

        public override void OnUpdate()
        {
            if (_body == null) return;

            // LevelController.DoUpdates is false during transitions. Freeze the body in
            // place and skip input handling.
            if (!LevelController.DoUpdates || _frozen)
            {
                _body.GravityScale = 0f;
                _body.Velocity = Vector2.Zero;
                return;
            }
            // Gravity is restored on every active frame, undoing a freeze from an earlier frame.
            _body.GravityScale = _gravityMultiplier;

            if (isDead) return;

            // Read input first.
            _jumpKeyDown = Controls.JumpHeld;
            _jumpPressed = Controls.JumpPressed;

            // Tick the knockback window.
            if (_inKnockback)
            {
                _knockbackRemaining -= Time.DeltaTime;
                // While knockback runs, ground and wall checks, cooldowns and input are all
                // skipped.
                if (_knockbackRemaining < 0f)
                {
                    _knockbackRemaining = 0f;
                    _inKnockback = false;
                }
                else
                {
                    return; // other actions disabled until knockback window closes
                }
            }

            UpdateGrounded();
            UpdateWalls();

            _gunCooldown -= Time.DeltaTime;

            _bombCooldown -= Time.DeltaTime;

            // The cooldowns stop at zero, because firing waits for the gun cooldown to equal
            // exactly zero.
            if (_gunCooldown < 0f) _gunCooldown = 0f;
            if (_bombCooldown < 0f) _bombCooldown = 0f;

            _xMove = Controls.Horizontal;
            _yMove = Controls.Vertical;

            // Block movement into a blocked direction.
            if (_xMove < 0f && (_stopLeft || _disableLeftTilGrounded)) _xMove = 0f;
            if (_xMove > 0f && (_stopRight || _disableRightTilGrounded)) _xMove = 0f;

            // Track facing for animation.
            if (_xMove < 0f) _lastMoveLeft = true;
            else if (_xMove > 0f) _lastMoveLeft = false;

            // Wall grab: pressing into the wall while in the air.
            if ((_xMove < 0f && leftWall) || (_xMove > 0f && rightWall))
                _wallGrab = true;

            // Without the wall-grab power-up, the grab is cancelled on the same frame it is set.
            _wallGrab = _wallGrab && GameState.HasWallGrab;

            if (_wallGrab && _yMove < 0f)
                _wallGrab = false;

            // Not grabbing: ease off the wall and aim from the vertical input.
            if (!_wallGrab)
            {
                // Input pushing into a wall becomes a small push away from it, so the player does
                // not stay stuck to the wall.
                if (leftWall && _xMove < 0f) _xMove = 0.1f;
                if (rightWall && _xMove > 0f) _xMove = -0.1f;

                _body.GravityScale = _gravityMultiplier;
                _aim = AimDirection.Forward;

                if (_yMove > 0f) _aim = AimDirection.Up;
                if (_yMove < 0f) _aim = AimDirection.Down;
            }

            if (Controls.SuicidePressed)
            {
                // Damage this large kills from any hit point total. It is ignored while knockback
                // is running.
                TakeDamage(1000000f, Vector2.Zero);
                return;
            }

            // Fire, limited by the gun cooldown.
            if (Controls.FirePressed && _gunCooldown == 0f)
            {
                LaunchProjectile();
                _gunCooldown = GunCooldownTime;
            }

            // DropBomb checks the bomb cooldown itself, so holding the bomb key drops one bomb
            // every BombCooldownTime seconds.
            if (Controls.BombPressed && GameState.HasBombs)
                DropBomb();

            // State machine.
            if (_wallGrab) WallGrabUpdate();
            else if (_isGrounded) GroundedUpdate();
            else UngroundedUpdate();

            // Horizontal steps run on the frame tick only, so the knockback window above stops them.
            StepHorizontal(Time.DeltaTime);
            QueueJumps();
        }

        private void WallGrabUpdate()
        {
            _body.GravityScale = 0f;
            _body.Velocity = Vector2.Zero;
            _xMove = 0f;

            if (leftWall) _animator?.SetAnimation("WallGrabLeft");
            if (rightWall) _animator?.SetAnimation("WallGrabRight");

            if (_yMove < 0f) _wallGrab = false;
        }

        private void UpdateGrounded()
        {
            Vector3 pos = WorldPosition;
            // The ground rays start under the entity's centre and 1 above it, cast down
            // castDistance. Three rays are cast, castOffset apart, to cover both edges of the
            // feet.
            Vector2 origin = new Vector2(pos.X, pos.Y + 1f);
            Vector2 footOffset = new Vector2(castOffset, 0f);

            _isGrounded = Physics2D.Raycast(origin, Vector2.Down, castDistance, GroundMask) ||
                          Physics2D.Raycast(origin + footOffset, Vector2.Down, castDistance, GroundMask) ||
                          Physics2D.Raycast(origin - footOffset, Vector2.Down, castDistance, GroundMask);

            if (_isGrounded) _disableRightTilGrounded = _disableLeftTilGrounded = false;
        }

        private void UpdateWalls()
        {
            // Wall contact and trigger stops are cleared while grounded, so wall rays are only
            // cast in the air.
            if (_isGrounded)
            {
                rightWall = leftWall = false;
                _stopRight = _stopLeft = false;
                return;
            }

            Vector3 pos = WorldPosition;
            Vector2 origin = new Vector2(pos.X + wallX, pos.Y + wallY);
            Vector2 wallOffsetV = new Vector2(0f, wallOffset);

            rightWall = Physics2D.Raycast(origin, Vector2.Right, wallDistance, WallMask) ||
                        Physics2D.Raycast(origin + wallOffsetV, Vector2.Right, wallDistance, WallMask) ||
                        Physics2D.Raycast(origin - wallOffsetV, Vector2.Right, wallDistance, WallMask);

            leftWall = Physics2D.Raycast(origin, Vector2.Left, wallDistance, WallMask) ||
                       Physics2D.Raycast(origin + wallOffsetV, Vector2.Left, wallDistance, WallMask) ||
                       Physics2D.Raycast(origin - wallOffsetV, Vector2.Left, wallDistance, WallMask);
        }

        private Vector3 WorldPosition
        {
            get
            {
                TransformComponent t = GetComponent<TransformComponent>();
                return t != null ? t.WorldTranslation : Translation;
            }
        }

        private void DropBomb()
        {
            if (_bombCooldown > 0f || BombPrefab == null) return;
            _bombCooldown = BombCooldownTime;

            // No parent: each bomb is an independent actor.
            Entity bomb = BombPrefab.Instantiate();
            if (bomb != null)
                bomb.Translation = WorldPosition;
        }

        /// <summary>
        /// With no horizontal input, the aim follows the last direction the player faced; at the
        /// start that is right.
        /// </summary>
        private bool AimingRight => _xMove > 0f || (_xMove == 0f && !_lastMoveLeft);

        private Vector2 GetGunPoint()
        {
            Entity point;
            // Straight up is used only when standing still with no horizontal input; otherwise the
            // aim is diagonal or sideways. A missing gun point falls back to the player's
            // position.
            if (_xMove == 0f && _aim == AimDirection.Up) point = _gunUp;
            else if (AimingRight) point = _aim == AimDirection.Up ? _gunRightUp : _aim == AimDirection.Down ? _gunRightDown : _gunRight;
            else point = _aim == AimDirection.Up ? _gunLeftUp : _aim == AimDirection.Down ? _gunLeftDown : _gunLeft;

            if (point == null)
            {
                Vector3 position = WorldPosition;
                return new Vector2(position.X, position.Y);
            }
            TransformComponent wt = point.GetComponent<TransformComponent>();
            Vector3 wp = wt != null ? wt.WorldTranslation : point.Translation;
            return new Vector2(wp.X, wp.Y);
        }

        private Vector3 GetGunDirection()
        {
            if (_xMove == 0f && _aim == AimDirection.Up)
                return Vector3.Up;

            // Equal to sin 45°, so every diagonal has length 1.
            const float diag = 0.70710677f;
            if (AimingRight)
            {
                if (_aim == AimDirection.Up) return new Vector3(diag, diag, 0f);
                if (_aim == AimDirection.Down) return new Vector3(diag, -diag, 0f);
                return Vector3.Right;
            }
            if (_aim == AimDirection.Up) return new Vector3(-diag, diag, 0f);
            if (_aim == AimDirection.Down) return new Vector3(-diag, -diag, 0f);
            return Vector3.Left;
        }

        /// <summary>Spawn a bullet at the gun point and launch it in the aim direction.</summary>
        private void LaunchProjectile()
        {
            if (_wallGrab || BulletProjectilePrefab == null) return;

            Vector2 spawn = GetGunPoint();
            // No parent: the bullet moves in world space.
            Entity projectile = BulletProjectilePrefab.Instantiate();
            if (projectile == null) return;
            projectile.Translation = new Vector3(spawn.X, spawn.Y, 0f);
            PlayerProjectile shot = projectile.As<PlayerProjectile>();
            if (shot != null)
                shot.SetDirection(GetGunDirection());

            SoundManager.Play("Pew");
        }

        private void UngroundedUpdate()
        {
            bool rising = _body.Velocity.Y > 0f;
            if (_lastMoveLeft) { _animator?.SetAnimation(rising ? "JumpLeft" : "FallLeft"); }
            else { _animator?.SetAnimation(rising ? "JumpRight" : "FallRight"); }
        }

        private void GroundedUpdate()
        {
            _disableJumpTilGrounded = false;

            if (_xMove != 0f)
            {
                string anim = _lastMoveLeft ? "RunLeft" : "RunRight";
                if (_aim == AimDirection.Up) anim += "Up";
                if (_aim == AimDirection.Down) anim += "Down";
                _animator?.SetAnimation(anim);
            }
            else if (_aim == AimDirection.Up) { _animator?.SetAnimation(_lastMoveLeft ? "AimUpLeft" : "AimUpRight"); }
            else { _animator?.SetAnimation(_lastMoveLeft ? "IdleLeft" : "IdleRight"); }
        }

        private void QueueJumps()
        {
            // A wall jump takes priority, and a ground jump is not queued again while one is
            // waiting.
            if (_wallGrab && _jumpPressed)
            {
                JumpOffWall();
            }
            else if (!_doJump && _isGrounded && _jumpPressed)
            {
                _doJump = true;
            }
            else if (GameState.HasDoubleJump
                && !_doDoubleJump
                && !_isGrounded
                && !_disableJumpTilGrounded
                && _jumpPressed
                && _body.Velocity.Y < doubleJumpMinVelocity)
            {
                _doDoubleJump = true;
                _disableJumpTilGrounded = true;
            }
        }

        private void JumpOffWall()
        {
            _wallGrab = false;
            float launch;
            if (leftWall)
            {
                // The player is pushed away from the wall it was on, and input back toward that
                // wall is blocked until landing.
                _xMove = 1f;
                _disableLeftTilGrounded = true;
                _disableRightTilGrounded = false;
                launch = xJumpVelocity;
            }
            else
            {
                _xMove = -1f;
                _disableRightTilGrounded = true;
                _disableLeftTilGrounded = false;
                launch = -xJumpVelocity;
            }
            _body.Velocity = new Vector2(launch, JumpVelocity);
        }

        /// <summary>Horizontal motion through the transform, stopped short of blocking colliders.</summary>
        private void StepHorizontal(float dt)
        {
            if (_xMove == 0f) return;

            Vector3 pos = Translation;
            pos.X += StepClampedToWall(_xMove * dt * HorizontalMovePerSec);
            Translation = pos;
        }

        private float StepClampedToWall(float step)
        {
            if (step == 0f) return 0f;

            Vector2 size = _box != null ? _box.Size : new Vector2(0.25f, 1f);
            Vector2 off = _box != null ? _box.Offset : new Vector2(0f, 1f);

            float dir = step < 0f ? -1f : 1f;
            float distance = step < 0f ? -step : step;
            Vector3 wp = WorldPosition;
            // The rays start at offset plus size from the centre on the side of travel, so size.X
            // acts as a half-width.
            float edge = wp.X + off.X + dir * size.X;
            Vector2 ray = dir < 0f ? Vector2.Left : Vector2.Right;
            const float inset = 0.06f;
            float yBottom = wp.Y + off.Y - size.Y + inset;
            float yTop = wp.Y + off.Y + size.Y - inset;
            // The body stops this far short of any obstacle.
            const float skin = 0.02f;
            // Cast slightly longer than the travel so the skin is covered.
            float checkDist = distance + skin;
            float allowed = distance;

            // Sample the leading edge at evenly spaced heights from bottom to top.
            const int samples = 5;
            for (int i = 0; i < samples; i++)
            {
                // With 5 samples the heights are at 0, 1/4, 1/2, 3/4 and the full span, between
                // the inset bottom and top.
                float y = yBottom + (yTop - yBottom) * (i / (float)(samples - 1));
                if (Physics2D.Raycast(new Vector2(edge, y), ray, out RaycastHit2D hit, checkDist, BlockingMask)
                    && hit.Distance - skin < allowed)
                    allowed = hit.Distance - skin;
            }

            // An obstacle closer than the skin would give a negative step; it is clamped so the
            // body never moves backward.
            if (allowed < 0f) allowed = 0f;
            return dir * allowed;
        }

        public override void OnFixedUpdate()
        {
            if (!LevelController.DoUpdates || _body == null || _frozen || isDead) return;

            // Capture impact velocity before any clamping so landing impulse is readable
            // by external controllers on the impact frame.
            if (_body.Velocity.Length > 0.5f) _impactVelocity = _body.Velocity;

            // Apply queued one-shot jump impulses. They're queued in OnUpdate so input handling
            // stays in one place; the impulse is committed in physics where the simulation owns
            // the body.
            if (_isGrounded && _doJump)
            {
                _body.Velocity = new Vector2(_body.Velocity.X, JumpVelocity);
                _doJump = false;
            }
            else if (!_isGrounded && _doDoubleJump)
            {
                _body.Velocity = new Vector2(_body.Velocity.X, DoubleJumpVelocity);
                _doDoubleJump = false;
            }

            // A jump queued on the ground but not used is dropped on landing, so it can't fire
            // later.
            if (_isGrounded)
                _doJump = false;

            // Extra gravity while falling, and while rising once the jump key is released,
            // for a variable-height jump.
            float gravityY = Physics2D.Gravity.Y;
            float dt = Time.FixedDeltaTime;

            if (_body.Velocity.Y < 0f)
            {
                // With a fallMultiplier of 2.5, falling uses 2.5× gravity: 1× from the engine plus
                // 1.5× added here.
                _body.Velocity += Vector2.Up * gravityY * (fallMultiplier - 1f) * dt;
            }
            else if (_body.Velocity.Y > 0f && !_jumpKeyDown)
            {
                _body.Velocity += Vector2.Up * gravityY * (lowJumpMultiplier - 1f) * dt;
            }

            // terminalVelocity caps the fall only, so a jump launch keeps its full speed.
            if (_body.Velocity.Y < -terminalVelocity)
            {
                _body.Velocity = new Vector2(_body.Velocity.X, -terminalVelocity);
            }
        }

        public override void OnTrigger2DEnter(Entity other)
        {
            if (other == null || other.Tag != "Wall") return;

            float playerX = WorldTranslation.X;
            float wallX = other.WorldTranslation.X;

            // Walls level with the player's X set neither stop flag. The flags are cleared only
            // when grounded.
            if (wallX < playerX) _stopLeft = true;
            else if (wallX > playerX) _stopRight = true;
        }

        // Damage entry layers.

        public void TakeDamage(float amount, Vector2 direction)
        {
            if (_inKnockback || isDead) return;

            SoundManager.Play("Ouch");

            // The amount is cut to a whole number, so 0.9 deals no damage.
            hitPoints -= (int)amount;

            if (hitPoints <= 0) hitPoints = 0;
            // Health is stored in GameState at once, so a scene change carries the damage over.
            GameState.PlayerHitPoints = hitPoints;
            if (hitPoints == 0)
            {
                SoundManager.Play("Die");
                _animator?.SetAnimation(_lastMoveLeft ? "DyingLeft" : "DyingRight");
                isDead = true;
            }
            else
            {
                _knockbackRemaining = knockbackTime;
                _inKnockback = true;

                float forceMultiplier = 1f;
                // When falling, vertical speed is zeroed and the knockback force doubled, so the
                // knockback isn't cancelled by the fall.
                if (_body.Velocity.Y < 0f)
                {
                    forceMultiplier = 2f; // counteract the falling velocity for a long enough throw
                    _body.Velocity = new Vector2(_body.Velocity.X, 0f);
                }

                _wallGrab = false;
                _body.GravityScale = _gravityMultiplier;
                _body.ApplyForce(direction * knockbackForce * forceMultiplier);
                _animator?.SetAnimation(_lastMoveLeft ? "StaggeredLeft" : "StaggeredRight");
            }
        }

        public void TakeDamage(float amount)
        {
            // With no direction given, knockback follows the current velocity. It is up only when
            // there is no body.
            TakeDamage(amount, _body != null ? _body.Velocity.Normalized : Vector2.Up);
        }

        public void TakeDamageFrom(float amount, Vector3 location)
        {
            // Knockback points away from the source. A source at the player's own position gives
            // no clear direction.
            Vector3 dir = (WorldPosition - location).Normalized;
            TakeDamage(amount, new Vector2(dir.X, dir.Y));
        }

        public void Reset()
        {
            isDead = false;
            _inKnockback = false;
            _wallGrab = false;
            hitPoints = GameState.MaxHitPoints;
            GameState.PlayerHitPoints = hitPoints;
        }
    }
}
