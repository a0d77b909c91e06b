/*
 * A static front that turns each player event into a call of MBGameGraph.broadcast, passing a
 * receiver method name and, for most events, one argument. The interfaces give the signatures that
 * receivers implement for six of the events, but the sends never reference them: delivery depends
 * only on the name string matching the method. The graph must be handed over through onAppAwake
 * before any send.
 */
using UnityEngine;

/// <summary>
/// Sends the player's events to every component under __ROOT__ that has the matching
/// onBroadcastPlayer... method, through MBGameGraph.broadcast.
/// </summary>
public static class Broadcast {
	public interface OnPlayerZintChanged {
		void onBroadcastPlayerZintChanged(int z);
	}
	public interface OnPlayerCoinChange {
		void onBroadcastPlayerCoinChange(int coins);
	}
	public interface OnPlayerInvincibleChange {
		void onBroadcastPlayerInvincibleChange(bool invincible);
	}
	public interface OnPlayerCheckpointChange {
		void onBroadcastPlayerCheckpointChange(int checkpoint);
	}
	public interface OnPlayerHitpointChange {
		void onBroadcastPlayerHitpointChange(int hp);
	}
	public interface OnPlayerSpeedChange {
		void onBroadcastPlayerSpeedChange(PlayerSpeed speed);
	}

	private static MBGameGraph game;

	/// <summary>
	/// Until this runs, game is null and every send throws NullReferenceException. A later call
	/// replaces the graph, so sends go to the latest one.
	/// </summary>
	public static void onAppAwake(MBGameGraph graph) {
		game = graph;
	}

	public static void playerZintChanged(int z) {
		game.broadcast("onBroadcastPlayerZintChanged", z);
	}

	public static void playerCoinChange(int coins) {
		game.broadcast("onBroadcastPlayerCoinChange", coins);
	}

	public static void playerHitCoin(int coins) {
		game.broadcast("onBroadcastPlayerHitCoin", coins);
	}

	public static void playerInvincibleChange(bool invincible) {
		game.broadcast("onBroadcastPlayerInvincibleChange", invincible);
	}

	public static void playerCheckpointChange(int checkpoint) {
		game.broadcast("onBroadcastPlayerCheckpointChange", checkpoint);
	}

	public static void playerHitpointChange(int hp) {
		game.broadcast("onBroadcastPlayerHitpointChange", hp);
	}

	public static void playerSpeedChange(PlayerSpeed speed) {
		game.broadcast("onBroadcastPlayerSpeedChange", speed);
	}

	public static void playerLean(LeanDirection direction) {
		game.broadcast("onBroadcastPlayerLean", direction);
	}

	public static void playerJump() {
		game.broadcast("onBroadcastPlayerJump");
	}

	public static void playerInjured(MBPlayerCtrl player) {
		game.broadcast("onBroadcastPlayerInjured", player);
	}
}
